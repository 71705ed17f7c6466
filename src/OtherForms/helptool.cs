/*
 * Opens a compiled HTML help file at a topic chosen by a help ID. The static ShowHelp looks the ID
 * up in an .alias file kept beside the .chm in the assembly folder's Help\en directory, then
 * passes the resulting path to HtmlHelp. A HelpTool instance holds one ID. Once HelpParent is set,
 * it answers that control's help requests by running the same lookup.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace ProcessPac.OtherForms
{	

	/// <summary>
	/// Summary description for HelpTool.
	/// </summary>
	public class HelpTool : System.ComponentModel.Component
	{
    private System.Windows.Forms.Control m_Ctrl = null;
		[DllImport("HHCtrl.ocx")]
		private static extern int HtmlHelp(int nHwnd, string strFile, int nCmd, int nData);

		/// <summary>
		/// Builds the alias pattern once, and every instance shares it for each line of the alias
		/// file.
		/// </summary>
		static HelpTool()
		{
			m_regexAlias =  new Regex(@"#define\s+(?<alias>\w+)\s+(?<html>[\.\w]+)",
				RegexOptions.Compiled);
		}

    private string m_Alias = "";
		public HelpTool()
		{
      InitializeComponent();
		}

    private void InitializeComponent()
    {      
      m_Alias = "";      
    }

    [Category("Help")]
    [Description("HelpID in the help file")]
    [Bindable(true)]
    public string HelpID
    {
      get
      {
        return m_Alias;
      }
      set
      {        
        m_Alias = value;
      }
    }

    

    [Category("Help")]
    [Description("Select object to get help for")]
    [Bindable(true)]
    public Control HelpParent
    {
      get
      {
        return m_Ctrl;
      }
      set
      {
        // Assigning null makes the subscription throw; the exception is caught and reported in a
        // message box, and m_Ctrl is left null.
        try
        {
          this.m_Ctrl = value;
          this.m_Ctrl.HelpRequested += new HelpEventHandler(this.HelpRequested);
        }
        catch (Exception)
        {
          MessageBox.Show(Properties.Resources.MSG_HelpParentPropertyNotSet);
        }
      }
    }

    
		private static Regex m_regexAlias;
    private void HelpRequested(Object sender , HelpEventArgs ex)
    {
      this.ShowHelp();    
      // Marking the event handled keeps the request from passing on to parent controls.
      ex.Handled = true;
    }

    

		public static void ShowHelp(string helpID)
		{
      //Invoke the help file
      string lsExeFilePath   = Assembly.GetExecutingAssembly().Location;
      string sPath           = Path.GetDirectoryName(lsExeFilePath);
      String strHelpDir      = sPath + "\\Help\\en\\";

      String strHelpFile = strHelpDir + Properties.Resources.Help_FileName + ".chm";
      String strAlias = strHelpDir + Properties.Resources.Help_FileName + ".alias";
      
      // If either the help file or the alias file is missing, the call ends silently.
      if( !File.Exists( strHelpFile ) )	
        return;	
      
      if( !File.Exists( strAlias ) )
        return;	
       
			string html="";	
			try
			{
				// Scan the .alias file for helpID
				StreamReader sr=File.OpenText(strAlias);
				string s;
				while((s=sr.ReadLine())!=null)
				{
					// For example, the line "#define IDH_Start start.htm" gives alias IDH_Start
					// and html start.htm. The first line whose alias equals helpID wins; if none
					// matches, html stays empty.
					Match m=m_regexAlias.Match(s);
          if(m.Success)
					{
            if(helpID!=m.Result("${alias}"))
						{				
							continue;
						}
						html=m.Result("${html}");
            break;
					}
					else
					{
						Trace.WriteLine("HelpTool: Failed to parse line in alias file:");
						Trace.WriteLine(s);
						continue;
					}
				}
				sr.Close();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}
		
			string path=strHelpFile;
			// With a topic found, the path becomes "...\Help\en\<name>.chm::start.htm", which
			// names a topic inside the file; otherwise only the file path is passed.
			if(html!="") 
			{
				path+="::";
				path+=html;
			}
			int type=0;     	
			//Invoke HTML Help API function	
			try
			{	
				HtmlHelp(0,path,type, 0);        
      }
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);		
			}
		}

    public void ShowHelp()
    {
      HelpTool.ShowHelp(m_Alias);
    }
	}
}
