/*
 * Fills an About dialog from a package and one of its components. The constructor resolves the
 * component by its id and copies names, versions and the description into labels. It also shows or
 * hides each contact row according to package parameters. Contact labels act as links, turning
 * their text into web or mail addresses when clicked. The help key opens product help. The licence
 * button closes the dialog and records that choice in ResultOperation, which the caller reads
 * after the dialog returns.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Ac.Products;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.About
{
    public partial class FormAbout : Form
    {
        #region Constructor
        /// <summary>
        /// Inicializuje formular.
        /// </summary>
        /// <param name="InstalledPackage">Instalovany balik</param>
        /// <param name="package">Informacie o baliku</param>
        /// <param name="cid">Identifikator komponentu</param>
        /// <param name="defaultAboutText">Text zobrazovany na paneli</param>
        public FormAbout(InstalledPackageBase InstalledPackage, Package package, string cid, string defaultAboutText, bool showLicenceButton = true)
        {
            // Designer controls must exist before rendering and localization touch them. Both run
            // before the labels are filled, so the package values assigned below replace any text
            // set here.
            this.InitializeComponent();
            Ac.Gui.Forms.Utils.TextRendering.Set(this);

            Ac.Mui.Localization.SetControlsText(this);

            this._package = package;
            this._cid = cid;
            // Every label value below comes from this component, so it is resolved before anything
            // is displayed.
            this._component = this._package.Components.GetComponent(this._cid);
            this.Text = Ac.Mui.Localization.GetString("globalCaptionAbout") + " " + this._component.DisplayName;


            // Labels treat a single ampersand as a mnemonic marker, so each one is doubled to show
            // it literally: a name of BID&M becomes BID&&M and displays as BID&M.
            this.LabelComponentName.Text = this._component.DisplayName.Replace("&", "&&");
            this.LabelComponentVersion.Text = this._component.DisplayVersion.Replace("&", "&&");
            this.LabelPackageName.Text = this._package.DisplayName.Replace("&", "&&");
            this.LabelPackageVersion.Text = this._package.DisplayVersion.Replace("&", "&&");
            this.LabelSolution.Text = this._package.Definition.Solution.Replace("&", "&&");

            this.LabelDescription.Text = defaultAboutText;
            // Only a null parameter keeps the default text; an empty AboutText still replaces it
            // and leaves the description blank.
            if (this._component.Parameters.GetValue("AboutText") != null)
            {
                this.LabelDescription.Text = this._component.Parameters.GetValue("AboutText");
            }

            if (this._package.Parameters.GetValue("LogoFileName") != null)
            {
                // Any failure to load the logo file, such as a missing file, is swallowed so the
                // dialog still opens.
                try
                {
                    new Bitmap(Path.Combine(InstalledPackage.ProgramLocation, this._package.Parameters.GetValue("LogoFileName")));
                }
                catch
                {
                }
            }
            if (this._package.Parameters.GetValue("AdditionalLogoFileName") != null)
            {
                try
                {
                    new Bitmap(Path.Combine(InstalledPackage.ProgramLocation, this._package.Parameters.GetValue("AdditionalLogoFileName")));
                }
                catch
                {
                }
            }

            //Kontaktne udaje
            if (this._package.Parameters.GetValue("ContactWebUrl") != null)
            {
                // Each contact parameter has three outcomes. Missing (null) keeps the designer's
                // text and visibility, non-empty replaces the link text, and empty hides both the
                // caption and its link.
                if (this._package.Parameters.GetValue("ContactWebUrl") != "")
                {
                    this.LabelWebUrl.Text = this._package.Parameters.GetValue("ContactWebUrl");
                }
                else
                {
                    this.LabelWeb.Visible = false;
                    this.LabelWebUrl.Visible = false;
                }
            }
            if (this._package.Parameters.GetValue("ContactResellersUrl") != null)
            {
                if (this._package.Parameters.GetValue("ContactResellersUrl") != "")
                {
                    this.LabelResellersUrl.Text = this._package.Parameters.GetValue("ContactResellersUrl");
                }
                else
                {
                    this.LabelResellers.Visible = false;
                    this.LabelResellersUrl.Visible = false;
                }
            }
            if (this._package.Parameters.GetValue("ContactEmail") != null)
            {
                if (this._package.Parameters.GetValue("ContactEmail") != "")
                {
                    // Stored as a bare address; the click handler prefixes mailto:.
                    this.LabelEmailUrl.Text = this._package.Parameters.GetValue("ContactEmail");
                }
                else
                {
                    this.LabelEmail.Visible = false;
                    this.LabelEmailUrl.Visible = false;
                }
            }
            if (this._package.Parameters.GetValue("ContactSupportEmail") != null)
            {
                if (this._package.Parameters.GetValue("ContactSupportEmail") != "")
                {
                    this.LabelSupportUrl.Text = this._package.Parameters.GetValue("ContactSupportEmail");
                }
                else
                {
                    this.LabelSupport.Visible = false;
                    this.LabelSupportUrl.Visible = false;
                }
            }

            if (this._package.Parameters.GetValue("OwnerLogoVisible") != null)
            {
                try
                {
                    this._package.Parameters.GetValue("OwnerLogoVisible");
                }
                catch
                {
                }
            }

            if (this._package.Parameters.GetValue("tools4RevitLogo") != null)
            {
                try
                {
                    this._package.Parameters.GetValue("tools4RevitLogo");
                }
                catch
                {
                }
            }
        }
        #endregion

        #region Internal data
        private Package _package;
        private Component _component;
        private string _cid;
        public enum FormResultOperation { None = 0, ShowLicenceInformation = 1 };
        /// <summary>
        /// What the caller should do after the dialog closes; only the licence button sets anything
        /// other than None.
        /// </summary>
        private FormResultOperation _resultOperation;
        #endregion

        private void FormAbout_Load(System.Object sender, EventArgs e)
        {
            // Sets the starting value before the form appears, so only a click on the licence
            // button changes it.
            this._resultOperation = FormResultOperation.None;
        }

        /// <summary>
        /// Read after the dialog returns. It is None when the dialog was closed with OK or Escape,
        /// since ButtonOK is the cancel button and never changes this value.
        /// </summary>
        public FormResultOperation ResultOperation
        {
            get { return this._resultOperation; }
        }

        #region Additional Button
        private void ButtonLicenceInformation_Click(System.Object sender, EventArgs e)
        {
            // Set before Close so the value is already in place when the modal call returns.
            this._resultOperation = FormResultOperation.ShowLicenceInformation;
            this.Close();
        }
        #endregion

        #region Contact 

        private void LabelWebUrl_Click(object sender, EventArgs e)
        {
            Ac.Gui.Controls.HttpLinkLauncher.OpenLink("http://" + this.LabelWebUrl.Text + "/");
        }

        private void LabelResellersUrl_Click(object sender, EventArgs e)
        {
            Ac.Gui.Controls.HttpLinkLauncher.OpenLink("http://" + this.LabelResellersUrl.Text + "/");
        }

        private void LabelEmailUrl_Click(object sender, EventArgs e)
        {
            Ac.Gui.Controls.HttpLinkLauncher.OpenLink("mailto:" + this.LabelEmailUrl.Text);
        }

        private void LabelSupportUrl_Click(object sender, EventArgs e)
        {
            Ac.Gui.Controls.HttpLinkLauncher.OpenLink("mailto:" + this.LabelSupportUrl.Text);
        }

        #endregion

        #region Help Request
        /// <summary>
        /// Handles F1 on the form by opening the general product help rather than help for a
        /// particular control.
        /// </summary>
        private void FormAbout_HelpRequested(System.Object sender, HelpEventArgs hlpevent)
        {
            Ac.Products.Licence.Help.ShowHelp();
        }
        #endregion

        /// <summary>
        /// Empty, but subscribed to TableLayoutPanel2.Paint in InitializeComponent, so that
        /// subscription must go if this is removed.
        /// </summary>
        private void TableLayoutPanel2_Paint(object sender, PaintEventArgs e)
        {
        }

        private void tableLayoutPanel3_Paint(object sender, PaintEventArgs e)
        {
        }
    }
}
