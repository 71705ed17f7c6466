using System;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace ProcessPac.OtherForms
{
	/// <summary>
	/// Summary description for About.
	/// </summary>
	public class AboutArcWeld : System.Windows.Forms.Form
	{
    private Label label1;
    private Button m_OK;
    private Label label2;
    private Label label3;
    private Label label4;
    private System.ComponentModel.Container components;
    
    public AboutArcWeld(string AppName, string LicenseExpirationDate)    
		{
      //      
      // Required for Windows Form Designer support
      //            
      InitializeComponent();

      this.Text = Properties.Resources.HELP_About + " " + AppName;
      label2.Text = Properties.Resources.HELP_LicenseValidUntil + ": " + LicenseExpirationDate;
			label3.Text = AssemblyCopyright;
      // The version comes from the executing assembly, not from AppName, so the dialog shows the
      // build number of this library.
      label1.Text = AppName + " " + this.AssemblyVersion;

      UIHelper.DefineButton(this, m_OK, eInterfaceButtonType.OK);
    }

    /// <summary>
    /// Returns null when no loaded assembly has the simple name "ProcessPac"; callers must handle
    /// that case.
    /// </summary>
    private Assembly GetProcessPacAssemblyI()
    {
      Assembly[] lsAssemblies;
      // Look for our assembly!
      lsAssemblies = AppDomain.CurrentDomain.GetAssemblies();
      for (int i = 0; i < lsAssemblies.Length; i++ )
      {
        if (lsAssemblies[i].GetName().Name == "ProcessPac") return lsAssemblies[i];        
      }
      return null;    // Not loaded yet...
    }

    #region Assembly Attribute Accessors

    public string AssemblyTitle
    {
      get
      {
        // Get all Title attributes on this assembly
        object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
        // If there is at least one Title attribute
        if(attributes.Length > 0) 
        {
          // Select the first one
          AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
          // If it is not an empty string, return it
          if(titleAttribute.Title != "")
            return titleAttribute.Title;
        }
        // If there was no Title attribute, or if the Title attribute was the empty string, return the .exe name
        return System.IO.Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
      }
    }

    public string AssemblyVersion
    {
      get
      {
        Version lcVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;        
        // Build or Revision below zero, when the assembly version leaves them out, would be
        // formatted as a negative number.
        return lcVersion.Major.ToString() + "." + String.Format("{0:00}",lcVersion.Minor).ToString() + "." + String.Format("{0:0000}",lcVersion.Build).ToString() +  "." + String.Format("{0:0000}",lcVersion.Revision).ToString();
      }
    }

    public string AssemblyDescription
    {
      get
      {
        // Get all Description attributes on this assembly
        object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
        // If there aren't any Description attributes, return an empty string
        if(attributes.Length == 0) 
          return "";
        // If there is a Description attribute, return its value
        return ((AssemblyDescriptionAttribute)attributes[0]).Description;
      }
    }

    public string AssemblyProduct
    {
      get
      {
        // Get all Product attributes on this assembly
        object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
        // If there aren't any Product attributes, return an empty string
        if(attributes.Length == 0) 
          return "";
        // If there is a Product attribute, return its value
        return ((AssemblyProductAttribute)attributes[0]).Product;
      }
    }

    public string AssemblyCopyright
    {
      get
      {
        // Get all Copyright attributes on this assembly
        object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
        // If there aren't any Copyright attributes, return an empty string
        if(attributes.Length == 0) 
          return "";
        // If there is a Copyright attribute, return its value
        return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
      }
    }

    public string AssemblyCompany
    {
      get
      {
        // Get all Company attributes on this assembly
        object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
        // If there aren't any Company attributes, return an empty string
        if(attributes.Length == 0) 
          return "";
        // If there is a Company attribute, return its value
        return ((AssemblyCompanyAttribute)attributes[0]).Company;
      }    
    }
    #endregion      

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.label1 = new Label();
      this.m_OK = new Button();
      this.label2 = new Label();
      this.label3 = new Label();
      this.label4 = new Label();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
              | System.Windows.Forms.AnchorStyles.Right)));
      this.label1.Location = new System.Drawing.Point(19, 18);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(233, 27);
      this.label1.TabIndex = 0;
      this.label1.Text = "Fabrikam ArcWelding 2022.3";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // m_OK
      // 
      this.m_OK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.m_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.m_OK.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_OK.Location = new System.Drawing.Point(93, 144);
      this.m_OK.Name = "m_OK";
      this.m_OK.Size = new System.Drawing.Size(90, 27);
      this.m_OK.TabIndex = 1;
      this.m_OK.Text = "OK";
      // 
      // label2
      // 
      this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
              | System.Windows.Forms.AnchorStyles.Right)));
      this.label2.Location = new System.Drawing.Point(19, 79);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(233, 27);
      this.label2.TabIndex = 2;
      this.label2.Text = "Copyright ?2009 Fabrikam";
      this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // label3
      // 
      this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
              | System.Windows.Forms.AnchorStyles.Right)));
      this.label3.Location = new System.Drawing.Point(19, 107);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(233, 26);
      this.label3.TabIndex = 2;
      this.label3.Text = "Compiled with RS 5.14.2674.0158";
      this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // label4
      // 
      this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
              | System.Windows.Forms.AnchorStyles.Right)));
      this.label4.Location = new System.Drawing.Point(19, 52);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(233, 27);
      this.label4.TabIndex = 3;
      this.label4.Text = "Release 2022.3";
      this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // AboutArcWeld
      // 
      this.AcceptButton = this.m_OK;
      this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
      this.ClientSize = new System.Drawing.Size(274, 181);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.m_OK);
      this.Controls.Add(this.label1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AboutArcWeld";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "About ArcWelding";
      this.ResumeLayout(false);

    }
    #endregion
  }
}
