/*
 * Renders an HTML object element whose child param elements carry this control's settings as
 * name/value pairs. OnInit turns the UniqueID into a name, which AddAttributesToRender puts on the
 * element next to a class id and codebase. Each property only reads or writes a private field, and
 * Render reads those fields straight out in a fixed order, then adds a constant InWebRep flag. The
 * values live in plain fields rather than view state, so they last only for the current request
 * unless set again. The control registers for postback, but LoadPostData reports no change, so no
 * change event follows.
 */
using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CalvoTia.WebRep
{
	[DefaultProperty("Text"), ToolboxData("<{0}:WebRep runat=server></{0}:WebRep>")]	
	public class WebRep : System.Web.UI.WebControls.WebControl, System.Web.UI.IPostBackDataHandler
	{
	  /// <summary>
	  /// Name forms built once in OnInit; they stay null until OnInit has run, and
	  /// AddAttributesToRender reads RepName from here.
	  /// </summary>
	  private string id;
	  private string DqId;
	  private string RepName;
	  private string DqRepName;
	  private string HdnName;
	  /// <summary>
	  /// Defaults below are what Render sends when a page never sets the matching property.
	  /// </summary>
	  private bool PropDesignMode = true;
	  private bool PropVertScrollBar = true;
	  private bool PropHorzScrollBar = true;
	  private bool PropToolbar = true;
	  private string PropRepKey	= "";
	  private string PropMasterDefFile = "";
	  private string PropDetailDefFile = "";
	  private string PropOtherDefFiles = "";
	  private string PropDataSetName = "";
	  private string PropTemplateFile = "";
	  private string PropTypeface = "";
	  private string PropDataMapPictFile = "";
	  private string PropMasterDataFile	= "";
	  private string PropDetailDataFile = "";
	  private string PropOtherDataFiles = "";
	  private string PropPictureNameFile = "";
	  private bool PropAutoRun	= true;
	  private bool PropSuppressPrintMessage = true;
	  private bool PropUseCurrentPrinter = false;
	  private int PropTextPitch = 0;
		/// <summary>
		/// Passing HtmlTextWriterTag.Object makes RenderBeginTag and RenderEndTag write an object
		/// element rather than WebControl's default span.
		/// </summary>
		public WebRep() : base(HtmlTextWriterTag.Object)
		{
		}

		/// <summary>
		/// Derives the names from UniqueID; for example "Form1:Rep1" becomes "Form1_Rep1", DqId
		/// becomes "\"Form1_Rep1\"" and HdnName becomes "hdn_Form1_Rep1".
		/// </summary>
		protected override void OnInit(System.EventArgs ev)
		{
			string id;
			id = UniqueID;
			id = id.Replace(":", "_");
			this.id		= id;
			DqId			= dq(id);
			RepName		= id;
			DqRepName	= dq(RepName);
			HdnName		= "hdn_" + id;
			// The names are set before base.OnInit runs, so Init handlers attached to this control
			// already see them.
			base.OnInit(ev);
			// Registration makes the page call LoadPostData on postback even when no form field
			// matches this control's UniqueID.
			if (Page != null) Page.RegisterRequiresPostBack(this);
		}

		/// <summary>
		/// Sent to the element as the DesignMode param; defaults to true.
		/// </summary>
		[CategoryAttribute("Common Properties"), DescriptionAttribute("Template Design Mode"), BindableAttribute(true)] 
		public bool DesignMode
		  {
			  get {return PropDesignMode;}
			  set {PropDesignMode = value;}
		  }

		[CategoryAttribute("Common Properties"), DescriptionAttribute("Display vertical scroll bar"), BindableAttribute(true)]
		public bool VertScrollBar
			{
			get {return PropVertScrollBar;}
			set {PropVertScrollBar = value;}
			}

		[CategoryAttribute("Common Properties"), DescriptionAttribute("Display horizontal scroll bar"), BindableAttribute(true)] 
		public bool HorzScrollBar
		{
			get {return PropHorzScrollBar;}
			set {PropHorzScrollBar = value;}
		}

		[CategoryAttribute("Common Properties"), DescriptionAttribute("Show toolbar"), BindableAttribute(true)] 
		public bool Toolbar
		{
			get {return PropToolbar;}
			set {PropToolbar = value;}
		}
		
		[CategoryAttribute("Common Properties"), DescriptionAttribute("Set the editor license key"), BindableAttribute(true)] 
		public string RepKey
		{
			get {return PropRepKey;}
			set {PropRepKey = value;}
		}

		[CategoryAttribute("Common Properties"), DescriptionAttribute("Master data definition file"), BindableAttribute(true)] 
		public string MasterDefFile
		{
			get {return PropMasterDefFile;}
			set {PropMasterDefFile = value;}
		}

		[CategoryAttribute("Common Properties"), DescriptionAttribute("Detail data definition file"), BindableAttribute(true)] 
		public string DetailDefFile
		{
			get {return PropDetailDefFile;}
			set {PropDetailDefFile = value;}
		}

		/// <summary>
		/// Kept as one string and written as one param value; no splitting on commas happens here.
		/// </summary>
		[CategoryAttribute("Common Properties"), DescriptionAttribute("Other data definition files (delimit each definition file name using a comma)"), BindableAttribute(true)] 
		public string OtherDefFiles
		{
			get {return PropOtherDefFiles;}
			set {PropOtherDefFiles = value;}
		}

		[CategoryAttribute("Common Properties"), DescriptionAttribute("Dataset Name"), BindableAttribute(true)] 
		public string DataSetName
		{
			get {return PropDataSetName;}
			set {PropDataSetName = value;}
		}

		[CategoryAttribute("Common Properties"), DescriptionAttribute("Report template file to edit or execute"), BindableAttribute(true)] 
		public string TemplateFile
		{
			get {return PropTemplateFile;}
			set {PropTemplateFile = value;}
		}

		[CategoryAttribute("Template Design Properties"), DescriptionAttribute("Default font to use"), BindableAttribute(true)] 
		public string Typeface
		{
			get {return PropTypeface;}
			set {PropTypeface = value;}
		}

		[CategoryAttribute("Template Design Properties"), DescriptionAttribute("Picture file which describes the data file relationships"), BindableAttribute(true)] 
		public string DataMapPictFile
		{
			get {return PropDataMapPictFile;}
			set {PropDataMapPictFile = value;}
		}

		[CategoryAttribute("Report Exeuction Properties"), DescriptionAttribute("Master data file"), BindableAttribute(true)] 
		public string MasterDataFile
		{
			get {return PropMasterDataFile;}
			set {PropMasterDataFile = value;}
		}

		[CategoryAttribute("Report Exeuction Properties"), DescriptionAttribute("Detail data file"), BindableAttribute(true)] 
		public string DetailDataFile
		{
			get {return PropDetailDataFile;}
			set {PropDetailDataFile = value;}
		}

		/// <summary>
		/// As with OtherDefFiles, the comma-delimited list passes through unchanged.
		/// </summary>
		[CategoryAttribute("Report Exeuction Properties"), DescriptionAttribute("Other data files (delimit each data file name using a comma)"), BindableAttribute(true)] 
		public string OtherDataFiles
		{
			get {return PropOtherDataFiles;}
			set {PropOtherDataFiles = value;}
		}

		[CategoryAttribute("Report Exeuction Properties"), DescriptionAttribute("File containing the picture ids and picture file names"), BindableAttribute(true)] 
		public string PictureNameFile
		{
			get {return PropPictureNameFile;}
			set {PropPictureNameFile = value;}
		}

		[CategoryAttribute("Report Exeuction Properties"), DescriptionAttribute("Run the report automatically when the report template file is set"), BindableAttribute(true)] 
		public bool AutoRun
		{
			get {return PropAutoRun;}
			set {PropAutoRun = value;}
		}

		[CategoryAttribute("Report Exeuction Properties"), DescriptionAttribute("Suppress print progress messages"), BindableAttribute(true)] 
		public bool SuppressPrintMessage
		{
			get {return PropSuppressPrintMessage;}
			set {PropSuppressPrintMessage = value;}
		}	

		[CategoryAttribute("Report Exeuction Properties"), DescriptionAttribute("Print to system default printer and ignore the printer specified in the report template"), BindableAttribute(true)] 
		public bool UseCurrentPrinter
		{
			get {return PropUseCurrentPrinter;}
			set {PropUseCurrentPrinter = value;}
		}

		/// <summary>
		/// Written as a bare integer param; the default of 0 is sent when the page leaves it unset.
		/// </summary>
		[CategoryAttribute("Report Exeuction Properties"), DescriptionAttribute("Default text pitch to assume for text formatted reports"), BindableAttribute(true)] 
		public int TextPitch
		{
			get {return PropTextPitch;}
			set {PropTextPitch = value;}
		}

		/// <summary>
		/// Returning false tells the page that nothing changed, so RaisePostDataChangedEvent is not
		/// queued for this control.
		/// </summary>
		bool IPostBackDataHandler.LoadPostData(string PostDataKey, NameValueCollection postCollection) 
		  {
		  return false;  
		  }

		void IPostBackDataHandler.RaisePostDataChangedEvent()
		  {
		  }	

		/// <summary>
		/// Replaces WebControl's begin/contents/end sequence, writing param lines where child
		/// content would go, so any child controls are not rendered.
		/// </summary>
		protected override void Render(HtmlTextWriter output)
		{
			RenderBeginTag(output);
			WritePropParam(output,"DesignMode",PropDesignMode);
			WritePropParam(output,"VertScrollBar",PropVertScrollBar);
			WritePropParam(output,"HorzScrollBar",PropHorzScrollBar);
			WritePropParam(output,"Toolbar",PropToolbar);
			// A string value goes out quoted; for example an empty RepKey yields <Param
			// name="RepKey" value="">.
			WritePropParam(output,"RepKey",PropRepKey);
			WritePropParam(output,"MasterDefFile",PropMasterDefFile);
			WritePropParam(output,"DetailDefFile",PropDetailDefFile);
			WritePropParam(output,"OtherDefFiles",PropOtherDefFiles);
			WritePropParam(output,"DataSetName",PropDataSetName);
			WritePropParam(output,"TemplateFile",PropTemplateFile);
			WritePropParam(output,"Typeface",PropTypeface);
			WritePropParam(output,"DataMapPictFile",PropDataMapPictFile);
			WritePropParam(output,"MasterDataFile",PropMasterDataFile);
			WritePropParam(output,"DetailDataFile",PropDetailDataFile);
			WritePropParam(output,"OtherDataFiles",PropOtherDataFiles);
			WritePropParam(output,"PictureNameFile",PropPictureNameFile);
			// Bool values are formatted by WriteLine as True or False.
			WritePropParam(output,"AutoRun",PropAutoRun);
			WritePropParam(output,"SuppressPrintMessage",PropSuppressPrintMessage);
			WritePropParam(output,"UseCurrentPrinter",PropUseCurrentPrinter);
			WritePropParam(output,"TextPitch",PropTextPitch);
			// Always true, with no property behind it, so the element can tell it was hosted by
			// this control.
			WritePropParam(output,"InWebRep",true);
			RenderEndTag(output);
			// The literal newline plus WriteLine's own line break leave blank lines after the
			// closing tag.
			output.WriteLine("\n");
		}
 
		/// <summary>
		/// RenderBeginTag calls this method to collect the element's attributes.
		/// </summary>
		protected override void AddAttributesToRender(HtmlTextWriter Writer)
		{
			Writer.AddAttribute(HtmlTextWriterAttribute.Name, RepName);
			Writer.AddAttribute("ClassId","clsid:41d2ac4b-a269-4c8c-a32c-0a867e2dc594");
			Writer.AddAttribute("codebase","roc8.cab");
			// Adding these first places name, ClassId and codebase ahead of the id, style and
			// class attributes that the base method adds.
			base.AddAttributesToRender(Writer);
		}

		protected override void OnPreRender(System.EventArgs ev)
		  {
		  // Only passes the event to the base class; no extra pre-render work happens here.
		  base.OnPreRender(ev);
		  } // OnPreRender

		/// <summary>
		/// Wraps text in double-quote chars, so "abc" becomes "\"abc\"". The text is inserted as it is.
		/// </summary>
		internal string dq(string text)
		{
			// Adding a char to a string produces a string, so the quote is joined to the text
			// without a separate conversion.
			char q = '\x22';
			return q + text + q;
		}
		/// <summary>
		/// Wraps text in single quotes, inserting it as is.
		/// </summary>
		internal string sq(string text)
		{
		return "'" + text + "'";
		}
		
		internal void WritePropParam(HtmlTextWriter output,string param,bool value)
		{
		// The {0} placeholder sits inside dq, so the param name is quoted while the value is
		// written bare.
		string fmt = "<Param name=" + dq("{0}") + "value={1}>";
		output.WriteLine(fmt,param,value);
		}

		internal void WritePropParam(HtmlTextWriter output,string param,string value)
		{
		// Both placeholders are quoted, and the value is inserted into the markup as is.
		string fmt = "<Param name=" + dq("{0}") + " value=" + dq("{1}") + ">";
		output.WriteLine(fmt,param,value);
		}

		internal void WritePropParam(HtmlTextWriter output,string param,int value)
		{
		// Same layout as the bool overload; the integer goes out through default formatting.
		string fmt = "<Param name=" + dq("{0}") + "value={1}>";
		output.WriteLine(fmt,param,value);
		}
	} // WebRep
} 
