/*
 * Integration tests fetch the served page over HTTP and check the object element it renders and
 * that element's Param children. Read fails the test unless the status is 200, showing the body as
 * the message. Params pulls name=value pairs from the first object element. Both tests compare
 * those pairs, in order, with ExpectedParams. The postback test first does a GET so it can resend
 * that page's hidden fields.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace CalvoTia.WebRep.Tests
{
	/// <summary>
	/// Runs against example/Default.aspx as fastcgi-mono-server4 and nginx serve it; tests/run.sh
	/// starts them and sets WEBREP_URL.
	/// </summary>
	public class PageTests
	{
		/// <summary>
		/// Falls back to port 8080 on loopback when WEBREP_URL is unset.
		/// </summary>
		static readonly string Url = (Environment.GetEnvironmentVariable("WEBREP_URL") ?? "http://127.0.0.1:8080") + "/Default.aspx";
		static readonly HttpClient Client = new HttpClient();

		// Toolbar, TemplateFile, MasterDataFile and TextPitch are set in the page's markup.
		static readonly string[] ExpectedParams = {
			"DesignMode=True", "VertScrollBar=True", "HorzScrollBar=True", "Toolbar=False",
			"RepKey=\"\"", "MasterDefFile=\"\"", "DetailDefFile=\"\"", "OtherDefFiles=\"\"",
			"DataSetName=\"\"", "TemplateFile=\"report.tpl\"", "Typeface=\"\"", "DataMapPictFile=\"\"",
			"MasterDataFile=\"orders.dat\"", "DetailDataFile=\"\"", "OtherDataFiles=\"\"", "PictureNameFile=\"\"",
			"AutoRun=True", "SuppressPrintMessage=True", "UseCurrentPrinter=False", "TextPitch=12",
			"InWebRep=True" };

		static async Task<string> Read(HttpResponseMessage response)
		{
			string html = await response.Content.ReadAsStringAsync();
			Assert.True(response.StatusCode == HttpStatusCode.OK, html);
			return html;
		}

		/// <summary>
		/// The params written inside the one object element, as name=value with the value as written.
		/// </summary>
		static string[] Params(string html)
		{
			// Singleline lets the lazy .*? cross newlines, stopping at the first closing object
			// tag.
			Match obj = Regex.Match(html, "<object ([^>]*)>(.*?)</object>", RegexOptions.Singleline);
			Assert.True(obj.Success, html);
			// A quoted value keeps its quotes and an unquoted one ends at whitespace or '>', so
			// value=12 yields TextPitch=12.
			return Regex.Matches(obj.Groups[2].Value, "<Param name=\"(\\w+)\" ?value=(\"[^\"]*\"|[^\\s>]*)>")
				.Select(m => m.Groups[1].Value + "=" + m.Groups[2].Value).ToArray();
		}

		[Fact]
		public async Task RenderWritesObjectWithOneParamPerProperty()
		{
			string html = await Read(await Client.GetAsync(Url));
			string attributes = Regex.Match(html, "<object ([^>]*)>").Groups[1].Value;
			// The anchors force this exact attribute order with nothing extra; the style content
			// is checked below.
			Assert.Matches("^name=\"Rep1\" ClassId=\"clsid:41d2ac4b-a269-4c8c-a32c-0a867e2dc594\" codebase=\"roc8.cab\" id=\"Rep1\" style=\"[^\"]*\"$", attributes);
			Assert.Contains("height:400px;", attributes);
			Assert.Contains("width:600px;", attributes);
			Assert.Equal(ExpectedParams, Params(html));
		}

		[Fact]
		public async Task PostbackWithControlFieldsRendersSameParams()
		{
			string html = await Read(await Client.GetAsync(Url));
			// Captures only hidden inputs written with attributes in this order; a repeated name
			// would make ToDictionary throw.
			var form = Regex.Matches(html, "<input type=\"hidden\" name=\"(\\w+)\" id=\"\\w+\" value=\"([^\"]*)\"")
				.ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
			Assert.Contains("__VIEWSTATE", form.Keys);
			form["Post"] = "Post back";
			// The posted values for Rep1 and hdn_Rep1 must leave the rendered params unchanged.
			form["Rep1"] = "posted";
			form["hdn_Rep1"] = "posted";
			string posted = await Read(await Client.PostAsync(Url, new FormUrlEncodedContent(form)));
			Assert.Equal(ExpectedParams, Params(posted));
		}
	}
}
