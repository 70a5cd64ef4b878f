/*
 * Builds the grid from the family's types, then loads any saved naming choice for the category and
 * the size and position of the last closed dialog. The caller constructs the dialog, sets
 * noFamilies, calls Initialize with a family type and a category id, and then shows it. Existing
 * type names are split at the last occurrence of a separator, and the parts drive the custom
 * boxes. The separator handler fills in a shared name and a free suffix, the name handler infers a
 * separator, and the suffix handler disables OK when the suffix clashes. Letter suffixes count in
 * bijective base 26, so a to z is followed by aa. OK stores the choice in the category's settings
 * file, exposes it in ntnReturn and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Ac.Mui;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.Extentions.Forms
{
    /// <summary>
    /// Each dialog keeps its own state in instance fields, except the window position and size,
    /// which are static and shared by every instance.
    /// </summary>
    public class NamingConfigurationForm : System.Windows.Forms.Form
    {
        /* Properti klase */

        private int prefixIndex = -1;
        private bool firstTime = true;
        private Family _family;
        /// <summary>
        /// These four are static, so the last closed dialog's position and size carry over to every
        /// later instance. SetPosition reads a locationX of zero as nothing saved yet.
        /// </summary>
        static int locationX;
        static int locationY;
        static int formHeight;
        static int formWidth;
        /// <summary>
        /// Shown in the standard suffix box on load. Initialize always sets it to an empty string.
        /// </summary>
        private string _standartSuffix;
        /// <summary>
        /// The grid's data source: a TypeID column that is hidden, then the visible type name
        /// column.
        /// </summary>
        private DataTable _dataTable;
        /// <summary>
        /// Set only by the OK handler, after the choice is saved. It stays null when the dialog
        /// closes through Cancel or the close box.
        /// </summary>
        public NewTypeNaming ntnReturn;
        /// <summary>
        /// Compared with the door and window BuiltInCategory values to pick the settings file. With
        /// any other value OK still returns a choice, but nothing is read or written.
        /// </summary>
        public Int64 _namingCategoryId;
        /// <summary>
        /// Set by the caller before the dialog loads. When true, the family list is hidden, the
        /// custom suffix box stays disabled, and the text box handlers skip all matching against
        /// existing types.
        /// </summary>
        public bool noFamilies = false;

        private System.ComponentModel.IContainer components;

        private GroupBox groupBoxStandartTypeNaming;
        private GroupBox groupBoxCustomTypeNaming;
        private DataGridView dataGridView;
        private Label labelSuffix, labelSeparator, labelName, labelSuffix1, labelSeparator1, labelName1, labelFamily, labelFamilyTypes;
        private TextBox standartSufixTextbox, standartSeparatorTextbox, standartNameTextbox, customNameTextbox;
        private TextBox customSeparatorTextbox, customSufixTextbox;
        private TableLayoutPanel customTableLayoutPanel;
        private TableLayoutPanel tableLayoutPanel2;
        private RadioButton standartRadioButton;
        private RadioButton customRadioButton;
        private Button buttonOK;
        private TableLayoutPanel familyLabelsTableLayoutPanel;
        private TableLayoutPanel tableLayoutPanel1;
        private Button buttonCancel;


        /// <summary>
        /// Localized texts replace the designer texts only outside the designer. labelFamily gets
        /// its localized prefix here, and Initialize appends the family name to it.
        /// </summary>
        public NamingConfigurationForm()
        {
            this.InitializeComponent();
            if (!this.DesignMode)
            {
                Localization.SetControlsText((Control)this);
                labelFamily.Text = Localization.GetString("comboBoxItemSearchControlSearchFamilyName") + ": ";
            }
        }

        /// <summary>
        /// Must run after construction and before the dialog is shown, because the text box
        /// handlers read _family whenever noFamilies is false. The label is extended with +=, so a
        /// second call would append the family name a second time.
        /// </summary>
        public void Initialize(string standartSuffix, FamilySymbol familyElementSymbol, Int64 namingCategoryId)
        {
            this._standartSuffix = "";
            this._family = familyElementSymbol.Family;
            this._namingCategoryId = namingCategoryId;
            this.labelFamily.Text += this._family.Name;
            this.InitDataTable();
            this.FillGridView();
        }

        /// <summary>
        /// Called from Load after the saved settings are applied. A non-zero locationX means an
        /// earlier dialog was closed, so both its position and its size are restored. Otherwise the
        /// dialog opens at 100,100 with its designer size.
        /// </summary>
        void SetPosition()
        {
            if (locationX != 0)
            {
                this.Location = new System.Drawing.Point(locationX, locationY);
                this.Size = new System.Drawing.Size(formWidth, formHeight);
            }
            else
            {
                this.Location = new System.Drawing.Point(100, 100);
            }

        }


        /// <summary>
        /// Returns true when the candidate suffix clashes with no type's suffix after the given
        /// separator. The candidate is compared in its all-lower and all-upper forms. With types
        /// "Door-a" and "Door-B", both "A" and "b" are rejected, while "Ab" is compared only as
        /// "ab" and "AB". Digits compare exactly. An empty candidate always passes, because empty
        /// suffixes are never collected.
        /// </summary>
        bool isValidSymbol(string separator, string symbolToCheck, Family fam)
        {

            List<string> symbols = findFamilyTypesHavingSeparator(separator, fam);

            bool validSymbol = true;
            if (symbols.Contains(symbolToCheck.ToLower()))
                validSymbol = false;

            if (symbols.Contains(symbolToCheck.ToUpper()))
                validSymbol = false;
            return validSymbol;

        }


        /// <summary>
        /// Returns the text after the last occurrence of the separator for each type Symbols()
        /// yields. Types that lack the separator or end with it are skipped, and duplicate suffixes
        /// are kept.
        /// </summary>
        List<string> findFamilyTypesHavingSeparator(string separator, Family _family)
        {
            List<string> symbols = new List<string>();

            string formatedName = "";
            //loop familysymbols
            foreach (FamilySymbol famSymbol in _family.Symbols())
            {
                formatedName = getSymbolsAfterSeparator(famSymbol.Name, separator);
                if (formatedName != String.Empty)
                    symbols.Add(formatedName);
                formatedName = string.Empty;
            }

            return symbols;
        }



        /// <summary>
        /// Builds the grid source once from the family's types. Each row carries its type's
        /// ElementId in a column that FillGridView hides.
        /// </summary>
        void InitDataTable()
        {
            this._dataTable = new DataTable("FamilyTypes");
            this._dataTable.Columns.Add("TypeID", typeof(ElementId));
            this._dataTable.Columns.Add("Type Name", typeof(string));
            foreach (FamilySymbol famSymbol in this._family.Symbols())
            {
                DataRow row = this._dataTable.NewRow();
                row["TypeID"] = famSymbol.Id;
                row["Type Name"] = famSymbol.Name;
                this._dataTable.Rows.Add(row);
            }
        }

        /// <summary>
        /// Column 0 is the hidden TypeID and column 1 is the name, widened to the grid width less
        /// 80 pixels. Any exception from the header rename is ignored, which leaves the column's
        /// own header.
        /// </summary>
        void FillGridView()
        {
            this.dataGridView.DataSource = this._dataTable;
            this.dataGridView.Columns[0].Visible = false;
            this.dataGridView.Columns[1].Width = this.dataGridView.Width - 80;
            try
            {
                this.dataGridView.Columns["Type Name"].HeaderText = Localization.GetString("comboBoxItemSearchControlSearchFamilyTypeName");
            }
            catch
            {
            }

        }

        /// <summary>
        /// Shows only the types given as keys of dc; the dictionary values are not displayed. The
        /// header is not localized here, so it keeps the table's column name.
        /// </summary>
        void FillGridView(Dictionary<Autodesk.Revit.DB.FamilySymbol, string> dc)
        {

            this.dataGridView.DataSource = GetDataTableFromDictionary(dc);
            this.dataGridView.Columns[0].Visible = false;
            this.dataGridView.Columns[1].Width = this.dataGridView.Width - 80;
           
                      
                       
        }


        /// <summary>
        /// Copies each key's id and name into a new table with the same two columns as
        /// InitDataTable, in dictionary enumeration order.
        /// </summary>
        DataTable GetDataTableFromDictionary(System.Collections.Generic.Dictionary<Autodesk.Revit.DB.FamilySymbol, string> dc)
        {
            DataTable dt = new DataTable("ValidFamilies");
            dt.Columns.Add("TypeID", typeof(ElementId));
            dt.Columns.Add("Type Name", typeof(string));

            foreach (System.Collections.Generic.KeyValuePair<FamilySymbol, string> p in dc)
            {
                DataRow row = dt.NewRow();
                row["TypeID"] = p.Key.Id;
                row["Type Name"] = p.Key.Name;
                dt.Rows.Add(row);
            }
            return dt;

        }



        /// <summary>
        /// Runs once when the dialog first shows, after Initialize. It enables the text boxes for
        /// the checked radio button, sizes the window around the family list, fills the standard
        /// fields, restores the category's saved choice and finally the remembered window geometry.
        /// </summary>
        void NewTypeNamingForm_Load(object sender, EventArgs e)
        {
          
            if(this.standartRadioButton.Checked)
            {
                this.customNameTextbox.Enabled = false;
                this.customSeparatorTextbox.Enabled = false;
                this.customSufixTextbox.Enabled = false;
            }
            else
            {
                this.standartNameTextbox.Enabled = false;
                this.standartSufixTextbox.Enabled = false;
                this.standartSeparatorTextbox.Enabled = false;

                
            }

            // Without families the grid and its labels are hidden, so the form is set to 260
            // pixels and then auto sized around what remains. With families, a height of exactly
            // 260 is raised to 490.
            if(this.noFamilies)
            {
                this.customSufixTextbox.Enabled = false;

                this.familyLabelsTableLayoutPanel.Visible = false;
                this.dataGridView.Visible = false;

                this.AutoSize = false;
                Height = 260;
                this.AutoSize = true;


            }
            else
            {
                this.AutoSize = false;
                if (Height == 260)
                    Height = 490;
               
            }                


            this.standartNameTextbox.Text = Localization.GetString("globalCaptionWidthxHeight");
            this.standartSeparatorTextbox.Text = " ";
            this.standartSufixTextbox.Text = this._standartSuffix;
            // Stays null for any category other than doors and windows, so nothing is restored for
            // them.
            NewTypeNaming newTypeNaming = null;
            switch (this._namingCategoryId)
            {
                case (long)BuiltInCategory.OST_Doors:
                   
                    {
                        newTypeNaming = (NewTypeNaming)LanmeNo.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(NewTypeNaming), TypeNamingXML.DoorsTypeNamingFile);
                      
                        break;

                    }
               
                case (long)BuiltInCategory.OST_Windows:
                    {
                        newTypeNaming = (NewTypeNaming)LanmeNo.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(NewTypeNaming), TypeNamingXML.WindowsTypeNamingFile);
                      
                        break;


                    }
              
                default:
                  
                    break;
            }
                // A Name of "default" marks the standard choice, which is what the OK handler
                // writes for it.
                if (newTypeNaming != null)
                {
                    //check if custom or default
                    if(newTypeNaming.Name != "default")
                    {
                    // Assigning these boxes fires their TextChanged handlers. When the family has
                    // types, the separator assignment rewrites the name and suffix from the
                    // existing types before the saved name is set, and the name assignment may
                    // then reset the separator.
                    this.customSufixTextbox.Text = newTypeNaming.Suffix;
                    this.customSeparatorTextbox.Text = newTypeNaming.Separator;
                    this.customNameTextbox.Text = newTypeNaming.Name;
                    // Checking this fires customRadioButton_CheckedChanged, which enables the
                    // custom boxes.
                    this.customRadioButton.Checked = true;
                    }
                    else
                    {
                        // Fires standartRadioButton_CheckedChanged, which disables the custom
                        // boxes.
                        this.standartRadioButton.Checked = true;
                    }
                }

            // Geometry is restored after the content, so a remembered size overrides the sizing
            // above.
            this.SetPosition();

            // SetPosition may restore a height saved by a dialog that had no families, so a height
            // of exactly 260 is raised again to make room for the list.
            if (!this.noFamilies)
            {
                this.AutoSize = false;
                if (Height == 260)
                    Height = 490;

            }
        }


        /// <summary>
        /// Disables the custom boxes and enables OK, which only the custom suffix check disables.
        /// The standard boxes start disabled in the designer and nothing enables them.
        /// </summary>
        private void standartRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (this.standartRadioButton.Checked)
            {
                this.customNameTextbox.Enabled = false;
                this.customSeparatorTextbox.Enabled = false;
                this.customSufixTextbox.Enabled = false;
                this.buttonOK.Enabled = true;
                
            }
        }

        /// <summary>
        /// Enables the custom boxes. With no families the suffix box stays disabled, so its text
        /// then comes only from restored settings.
        /// </summary>
        private void customRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (this.customRadioButton.Checked)
            {
                this.customNameTextbox.Enabled = true;
                this.customSeparatorTextbox.Enabled = true;
                this.customSufixTextbox.Enabled = true;
                customSufixTextbox_TextChanged(this.customSufixTextbox, EventArgs.Empty);

                if(this.noFamilies)
                {
                    this.customSufixTextbox.Enabled = false;
                }
                 
            }
        }

        /// <summary>
        /// With the custom button checked, the name and separator must be non-empty; otherwise a
        /// warning is shown and the dialog stays open. The suffix may be empty. The standard choice
        /// is stored as "default" in all three fields, the marker Load checks for. OK can already
        /// be disabled by the suffix clash check.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            NewTypeNaming ntn = null;
           

            if (this.customRadioButton.Checked)
            {
                if (this.customNameTextbox.Text.Length == 0)
                {
                    string message = Localization.GetString("messageEnterTypeNamingNameValue");
                    string caption = Localization.GetString("globalCaptionMessage");
                    MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
                if (this.customSeparatorTextbox.Text.Length == 0)
                {
                    string message = Localization.GetString("messageEnterTypeNamingSeparatorValue");
                    string caption = Localization.GetString("globalCaptionMessage");
                    MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                   
                    return;
                }
                ntn = new NewTypeNaming(this.customNameTextbox.Text, this.customSeparatorTextbox.Text, this.customSufixTextbox.Text);
             
            }
            else
            {
                ntn = new NewTypeNaming("default", "default", "default");
              
            }

            // Only doors and windows have a settings file; for other categories the choice is
            // returned without being stored.
            switch (this._namingCategoryId)
            {
                case (long)BuiltInCategory.OST_Doors:
                    {
                        LanmeNo.Utilities.AppDomainUtils.ApplicationData.SerializeXml(ntn, TypeNamingXML.DoorsTypeNamingFile);
                     
                        break;
                         
                    }
               
                case (long)BuiltInCategory.OST_Windows:
                    {
                        LanmeNo.Utilities.AppDomainUtils.ApplicationData.SerializeXml(ntn, TypeNamingXML.WindowsTypeNamingFile);
                       
                        break;

                       
                    }
             
                default:
                  
                    break;
            }

            this.ntnReturn = ntn;
           

            // Closing raises FormClosing, which records the window geometry for the next dialog.
            this.Close();
            
            
        }


        /// <summary>
        /// Writes the choice to a fixed file with XmlSerializer. Every exception is swallowed, so a
        /// failed write gives the caller no signal.
        /// </summary>
        public static void SerializeToXML(NewTypeNaming ntn)
        {
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(NewTypeNaming));

                TextWriter writer = new System.IO.StreamWriter(@"C:\ntn.xml");
                ser.Serialize(writer, ntn);
                writer.Close();

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads a NewTypeNaming back from the same fixed file that SerializeToXML writes. Returns
        /// null when the file is missing or unreadable, because every exception is swallowed.
        /// </summary>
        static NewTypeNaming DeserializeFromXML()
        {
            NewTypeNaming ntn = null;
            try
            {
                XmlSerializer deSerailizer = new XmlSerializer(typeof(NewTypeNaming));
                TextReader reader = new System.IO.StreamReader(@"C:\ntn.xml");
                ntn = (NewTypeNaming)deSerailizer.Deserialize(reader);
                reader.Close();
            }
            catch (Exception)
            {
            }

            return ntn;
        }

        /// <summary>
        /// Maps each type that contains the separator to the text after its last occurrence. Types
        /// without the separator, or ending with it, are left out.
        /// </summary>
        Dictionary<FamilySymbol, string> findFamilyTypesHavingSeparator(string separator)
        {
            Dictionary<FamilySymbol, string> symbols = new Dictionary<FamilySymbol, string>();

            string formatedName = "";
            //loop familysymbols
            foreach (FamilySymbol famSymbol in this._family.Symbols())
            {
                formatedName = getSymbolsAfterSeparator(famSymbol.Name, separator);
                //if Symbol contains separator save in collection
                if (formatedName != String.Empty)
                    symbols.Add(famSymbol, formatedName);
                formatedName = string.Empty;
            }

            return symbols;
        }

        /// <summary>
        /// Same walk as findFamilyTypesHavingSeparator, but keeps the text before the last
        /// separator. For example, "Door-A-3" with "-" maps to "Door-A".
        /// </summary>
        Dictionary<FamilySymbol, string> findFamilyTypesHavingSeparatorBefore(string separator)
        {
            Dictionary<FamilySymbol, string> symbols = new Dictionary<FamilySymbol, string>();
            string formatedName = "";
            //loop familysymbols
            foreach (FamilySymbol famSymbol in this._family.Symbols())
            {
                formatedName = getSymbolsBeforeSeparator(famSymbol.Name, separator);
                //if Symbol contains separator save in collection
                if (formatedName != String.Empty)
                    symbols.Add(famSymbol, formatedName);
                formatedName = string.Empty;
            }

            return symbols;
        }

        /// <summary>
        /// The separator is escaped with Regex.Escape, so it matches as literal text (a "]" that
        /// Regex.Escape leaves as it is is literal outside a character class too).
        /// </summary>
        string getSymbolsAfterSeparator(string name, string separator)
        {
            separator = Regex.Escape(separator);
            // The leading greedy .* makes the separator match at its last occurrence, so
            // "Door-A-3" with "-" gives "3". A name without the separator, or ending in it, gives
            // an empty string, which callers treat as having no suffix.
            string regSeparator = @".*" + separator + @"(?<afterSeparator>.*)";
            regSeparator = regSeparator.ToString();


            string regName = "";
            try
            {
                Regex reg = new Regex(regSeparator);

                // Keeps the group of the last match. For a single-line name, the first match
                // already spans the whole name.
                foreach (Match match in reg.Matches(name))
                {
                    regName = match.Groups["afterSeparator"].Value;

                }
            }
            catch
            {
            }
            return regName;
        }

        /// <summary>
        /// Mirror of getSymbolsAfterSeparator, with the same escaping and the same error handling.
        /// </summary>
        string getSymbolsBeforeSeparator(string name, string separator)
        {
            separator = Regex.Escape(separator);
            // The greedy named group runs up to the last occurrence of the separator, so "Door
            // 90x210" with " " gives "Door". A name without the separator gives an empty string.
            string regSeparator = @"(?<beforeSeparator>.*)" + separator + @".*";
            regSeparator = regSeparator.ToString();


            string regName = "";
            try
            {
                Regex reg = new Regex(regSeparator);

                foreach (Match match in reg.Matches(name))
                {
                    regName = match.Groups["beforeSeparator"].Value;

                }
            }
            catch
            {
            }
            return regName;
        }

        /// <summary>
        /// Advances a suffix by one step. Integers go up numerically ("9" becomes "10").
        /// All-lowercase letters follow a to z, then aa ("z" becomes "aa", "az" becomes "ba"), and
        /// uppercase works the same way. An empty input, or one that mixes cases, gives an empty
        /// string.
        /// </summary>
        public string getNextSymbolFromSymbol(string symbol)
        {

            string nextSymbol = "";
            if (symbol != "")
            {

               

                bool isNumber = false;
                int number = 0;
                try
                {
                    // Only FormatException is caught, so a suffix that is not a number falls
                    // through to the letter cases.
                    number = Convert.ToInt32(symbol);
                    isNumber = true;
                }
                catch (FormatException e)
                {
                }
                if (isNumber)
                {
                    number++;
                    nextSymbol = number.ToString();
                    return nextSymbol;
                }

                // The number case has already returned, so these two tests separate lowercase
                // letter runs from uppercase ones.
                if (IsLower(symbol))
                    nextSymbol = NumberToLetterLower(LetterToNumberLower(symbol) + 1);
                else if (IsUpper(symbol))
                    nextSymbol = NumberToLetter(LetterToNumber(symbol) + 1);
                
            }
            return nextSymbol;
        }

        /// <summary>
        /// Finds the existing suffix after the separator with the highest rank. Integers rank by
        /// value and letter runs by their base-26 position, so "3" and "c" rank the same. For
        /// suffixes "1", "b" and "C" the ranks are 1, 2 and 3, and "C" is returned. Returns "" for
        /// an empty separator or when no type matches. If no suffix ranks above zero, the first one
        /// is returned.
        /// </summary>
        string getLattestSymbol(string separator)
        {
            List<string> symbols = new List<string>();
            int index = 0;
            if (separator != "")
            {
                string formatedName = "";
                //loop familysymbols
                foreach (FamilySymbol famSymbol in this._family.Symbols())
                {
                    formatedName = getSymbolsAfterSeparator(famSymbol.Name, separator);
                    //if Symbol contains separator save in collection
                    if (formatedName != String.Empty)
                        symbols.Add(formatedName);
                    formatedName = string.Empty;
                }


                int bigestValue = 0;
                int lettterNumber = 0;
                foreach (string symbol in symbols)
                {


                    bool isNumber = false;
                    int number = 0;
                    try
                    {
                        number = Convert.ToInt32(symbol);
                        isNumber = true;
                    }
                    catch (FormatException e)
                    {
                    }
                    catch (OverflowException)
                    {
                    }

                    // A number that is not larger falls through to the letter tests, where digits
                    // rank 0 and cannot win.
                    if (isNumber)
                    {
                        lettterNumber = number;
                        if (lettterNumber > bigestValue)
                        {
                            // IndexOf returns the first equal entry, which has the same rank, so
                            // duplicate suffixes do not change the result.
                            index = symbols.IndexOf(symbol);
                            bigestValue = lettterNumber;
                            continue;
                        }
                    }

                    if(IsLower(symbol))
                    {
                        lettterNumber = LetterToNumberLower(symbol);
                        if(lettterNumber > bigestValue)
                        {
                            index = symbols.IndexOf(symbol);
                            bigestValue = lettterNumber;
                        }

                    }
                    else if(IsUpper(symbol))
                    {
                        lettterNumber = LetterToNumber(symbol);
                        if (lettterNumber > bigestValue)
                        {
                            index = symbols.IndexOf(symbol);
                            bigestValue = lettterNumber;
                        }
                    }
                }

                if (symbols.Count == 0)
                    return "";
            }
            else
                return "";

            return symbols[index];
        }


        /// <summary>
        /// Counterpart of getLattestSymbol that picks the lowest rank, starting its search from
        /// 1000. For letter suffixes "c", "a" and "B" the ranks are 3, 1 and 2, so "a" is returned.
        /// Returns "" for an empty separator or when no type matches.
        /// </summary>
        string getEarliestSymbol(string separator)
        {
            
            List<string> symbols = new List<string>();
            int index = 0;
            if (separator != "")
            {
              
                string formatedName = "";
                //loop familysymbols
                foreach (FamilySymbol famSymbol in this._family.Symbols())
                {
                    formatedName = getSymbolsAfterSeparator(famSymbol.Name, separator);
                    //if Symbol contains separator save in collection
                    if (formatedName != String.Empty)
                        symbols.Add(formatedName);
                    formatedName = string.Empty;
                }


                int smallestValue = 1000;
                int lettterNumber = 0;
                foreach (string symbol in symbols)
                {


                    bool isNumber = false;
                    int number = 0;
                    try
                    {
                        number = Convert.ToInt32(symbol);
                        isNumber = true;
                    }
                    catch (FormatException e)
                    {
                    }
                    catch (OverflowException)
                    {
                    }

                    if (isNumber)
                    {
                        lettterNumber = number;
                        if (lettterNumber < smallestValue)
                        {
                            index = symbols.IndexOf(symbol);
                            smallestValue = lettterNumber;
                            continue;
                        }
                    }

                    if (IsLower(symbol))
                    {
                        lettterNumber = LetterToNumberLower(symbol);
                        if (lettterNumber < smallestValue)
                        {
                            index = symbols.IndexOf(symbol);
                            smallestValue = lettterNumber;
                        }

                    }
                    else if (IsUpper(symbol))
                    {
                        lettterNumber = LetterToNumber(symbol);
                        if (lettterNumber < smallestValue)
                        {
                            index = symbols.IndexOf(symbol);
                            smallestValue = lettterNumber;
                        }
                    }
                 
                }

                if (symbols.Count == 0)
                    return "";
            }
            else
                return "";

            return symbols[index];
        }


        /// <summary>
        /// Returns the text before the last separator when every type containing the separator
        /// shares it, and "" otherwise. With types "Door 1" and "Door 2" and separator " ", it
        /// returns "Door"; adding "Window 3" makes it return "". It also returns "" when no type
        /// contains the separator.
        /// </summary>
        string FormatNameIfPossible(Dictionary<FamilySymbol, string> vf, string separator)
        {
            Dictionary<FamilySymbol, string> symbols = new Dictionary<FamilySymbol, string>();
            string formatedName = "";
            //loop familysymbols
            foreach (FamilySymbol famSymbol in this._family.Symbols())
            {
                formatedName = getSymbolsBeforeSeparator(famSymbol.Name, separator);
                //if Symbol contains separator save in collection
                if (formatedName != String.Empty)
                    symbols.Add(famSymbol, formatedName);
                formatedName = string.Empty;
            }
            string name = "";
            bool first = true;
            bool allEqual = true;
            
            foreach (KeyValuePair<FamilySymbol, string> p in symbols)
            {
                if(first)
                {
                    name = p.Value;
                    first = false;
                    allEqual = false;
                }
                else
                {
                    if(p.Value != name)
                    {
                        allEqual = false;
                        name = "";
                        break;
                    }
                }
                
            }
            return name;

        }

        /// <summary>
        /// Treats name as the split point. For each type it takes the text after the last
        /// occurrence of name and compares first characters. Types "D-1" and "D-2" with name "D"
        /// leave "-1" and "-2", so "-" is returned; if any first character differs, the result is
        /// "". The name is matched as literal text.
        /// </summary>
        string FormatSeparatorIfPossible(Dictionary<FamilySymbol, string> vf, string name)
        {
            Dictionary<FamilySymbol, string> symbols = new Dictionary<FamilySymbol, string>();
            string formatedName = "";
            
            //loop familysymbols
            foreach (FamilySymbol famSymbol in this._family.Symbols())
            {
                formatedName = getSymbolsAfterSeparator(famSymbol.Name, name);
                //if Symbol contains separator save in collection
                if (formatedName != String.Empty)
                    symbols.Add(famSymbol, formatedName);
                formatedName = string.Empty;
            }
            string separator = "";
            bool first = true;
            bool allEqual = true;

            foreach (KeyValuePair<FamilySymbol, string> p in symbols)
            {
                
                if (first)
                {
                    if(p.Value.Length != 0)
                    {
                        separator = p.Value[0].ToString();
                        first = false;
                        allEqual = false;
                    }
                    
                }
                else
                {
                    if(p.Value.Length != 0)
                    {
                        if (p.Value[0].ToString() != separator)
                        {
                            allEqual = false;
                            separator = "";
                            break;
                        }
                    }
                }

            }
            return separator;

        }

        /// <summary>
        /// Same common-prefix search as the two-argument FormatNameIfPossible.
        /// </summary>
        string FormatNameIfPossible(Dictionary<FamilySymbol, string> vf, string separator, string name)
        {
            Dictionary<FamilySymbol, string> symbols = new Dictionary<FamilySymbol, string>();
            string formatedName = "";
            //loop familysymbols
            foreach (FamilySymbol famSymbol in this._family.Symbols())
            {
                formatedName = getSymbolsBeforeSeparator(famSymbol.Name, separator);
                //if Symbol contains separator save in collection
                if (formatedName != String.Empty)
                    symbols.Add(famSymbol, formatedName);
                formatedName = string.Empty;
            }
            string result = "";
            bool first = true;
            bool allEqual = true;

            foreach (KeyValuePair<FamilySymbol, string> p in symbols)
            {
                if (first)
                {
                    result = p.Value;
                    first = false;
                    allEqual = false;
                }
                else
                {
                    if (p.Value != result)
                    {
                        allEqual = false;
                        result = "";
                        break;
                    }
                }

            }
            return result;

        }

        /// <summary>
        /// Bijective base 26: 1 is "a", 26 is "z", 27 is "aa" and 28 is "ab", while 0 gives "". The
        /// recursion emits the higher digits first. For 28, div is 1 and mod is 1, giving "a"
        /// followed by "b".
        /// </summary>
        public static string NumberToLetterLower(int number)
        {
            if (number == 0)
                return "";

            
            var div = (number - 1) / 26;
            var mod = (number - 1) % 26;
            var character = (char)('a' + mod);

           

            return NumberToLetterLower(div) + character;
        }
        /// <summary>
        /// Inverse of NumberToLetterLower, read right to left. The last letter adds 1 to 26, and
        /// each letter to its left adds its value times the next power of 26, so "ab" is 1*26 + 2 =
        /// 28. Any character outside a-z makes the whole result 0, and so does an empty string.
        /// A run too long for an int also gives 0.
        /// </summary>
        public static int LetterToNumberLower(string letters)
        {
            var length = letters.Length - 1;
            var startChar = 'a';
            var currentCharRank = 0;
            var total = 0;
            for (var index = length; index >= 0; index--)
            {
                if (letters[index] < 'a' || letters[index] > 'z')
                    return 0;

                if (index == length)
                {
                    total += letters[index] - startChar + 1;
                    continue;
                }

                currentCharRank++;
                try
                {
                    total = checked(total + Convert.ToInt32(Math.Pow(26, currentCharRank)) * (letters[index] - startChar + 1));
                }
                catch (OverflowException)
                {
                    return 0;
                }
            }

            return total;
        }


        /// <summary>
        /// Uppercase twin of NumberToLetterLower: 1 is "A", 26 is "Z" and 27 is "AA".
        /// </summary>
        public static string NumberToLetter(int number)
        {
            if (number == 0)
                return ""; ;

            var div = (number - 1) / 26;
            var mod = (number - 1) % 26;
            var character = (char)('A' + mod);

            return NumberToLetter(div) + character;
        }
        /// <summary>
        /// Uppercase twin of LetterToNumberLower: "AB" is 28, and any character outside A-Z gives
        /// 0, as does a run too long for an int.
        /// </summary>
        public static int LetterToNumber(string letters)
        {
            var length = letters.Length - 1;
            var startChar = 'A';
            var currentCharRank = 0;
            var total = 0;
            for (var index = length; index >= 0; index--)
            {
                if (letters[index] < 'A' || letters[index] > 'Z')
                    return 0;

                if (index == length)
                {
                    total += letters[index] - startChar + 1;
                    continue;
                }

                currentCharRank++;
                try
                {
                    total = checked(total + Convert.ToInt32(Math.Pow(26, currentCharRank)) * (letters[index] - startChar + 1));
                }
                catch (OverflowException)
                {
                    return 0;
                }
            }

            return total;
        }

        /// <summary>
        /// Scans the custom name box, not an argument, for where characters switch between the
        /// digit, lowercase and uppercase classes. For "AB12" the single switch is at index 2, and
        /// for "A1b" the second switch sets -2 and ends the scan. The box must not be empty,
        /// because its first character is read without a check.
        /// </summary>
        void GetMarkAlgorithm()
        {

            string currentSymbol = this.customNameTextbox.Text;
            prefixIndex = -1;
            char firstCharacter = currentSymbol[0];
            SymbolType type = GetSymbolType(firstCharacter);
            
            
            
            for (int i = 1; i <= currentSymbol.Length - 1; i++)
            {
                char symbol = currentSymbol[i];
                SymbolType isSymbolUpper = GetSymbolType(symbol);
                if (isSymbolUpper != type)
                {
                    if (prefixIndex >= 0)
                    {
                        prefixIndex = -2;
                        return;
                    }
                    prefixIndex = i;
                }
                type = isSymbolUpper;
            }
            
        }

        /// <summary>
        /// Digits are Numeric. A character equal to its lowercase form is Lower, which also covers
        /// spaces and punctuation. Anything else is Upper.
        /// </summary>
        SymbolType GetSymbolType(Char character)
        {
            SymbolType type = SymbolType.Undefined;
            try
            { 
            if (Char.IsNumber(character))
            {
                return SymbolType.Numeric;
            }
            else
            {
                if (character == Char.ToLower(character))
                    return SymbolType.Lower;
                else
                    return SymbolType.Upper;
            }
            }
            catch(System.Exception e)
            { }
            return type;
            
        }

        /// <summary>
        /// Uses the split point found in the name box to cut currentEndName into a kept prefix and
        /// an end part. With the name "AB12", "CD34" splits into "CD" and "34". A name with more
        /// than one class switch gives "". The end part is read as an integer or as a letter rank,
        /// then written back after the prefix.
        /// </summary>
        string GetNextSymbol(string currentEndName)
        {
            string nextSymbol = "";
            GetMarkAlgorithm();
            if (prefixIndex == -2)
                return "";
            string startSymbol = "";
            string endSymbol = currentEndName;
            if (prefixIndex > 0)
            {
                startSymbol = currentEndName.Substring(0, prefixIndex);
                endSymbol = currentEndName.Substring(prefixIndex);
            }

            // Any uppercase letter makes the whole end part uppercase, so "aB" is handled as "AB";
            // otherwise the end part is lowercased.
            bool symbolUpper = endSymbol != endSymbol.ToLower();
            if (symbolUpper)
            {
                endSymbol = endSymbol.ToUpper();
            }
            else
            {
                endSymbol = endSymbol.ToLower();
            }
            string lattestsymbol = endSymbol;
            int number= 0;
            bool everythingIsChecked = false;

            try
            {
                var number2 = Convert.ToInt32(lattestsymbol);
                number = number2;
                everythingIsChecked = true;

            }
            catch (FormatException e)
            {
                if (symbolUpper)
                {
                    number = LetterToNumber(lattestsymbol);
                }
                else
                {
                    number = LetterToNumberLower(lattestsymbol);
                }
            }

            int nextNumber = number;
            
            if(everythingIsChecked)
            {
                nextSymbol = startSymbol + nextNumber.ToString();
            }
            else if (symbolUpper)
            {
                nextSymbol = startSymbol + NumberToLetter(nextNumber);
            }
            else
            {
                nextSymbol = startSymbol + NumberToLetterLower(nextNumber);
            }


            return nextSymbol;

        }



        /// <summary>
        /// True when no character is lowercase, so digits, punctuation and the empty string all
        /// count as upper.
        /// </summary>
        public static bool IsUpper(string value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                if (char.IsLower(value[i]))
                    return false;


            }

            return true;
        }

        /// <summary>
        /// True when no character is uppercase, so digits and the empty string count as lower too;
        /// callers handle numbers before relying on either test.
        /// </summary>
        public static bool IsLower(string value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                if (char.IsUpper(value[i]))
                    return false;


            }

            return true;
        }

        void NameLabel_Click(object sender, EventArgs e)
        {

        }

        void label4_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs whenever the separator changes, including when Load restores it. It fills the name
        /// box with the prefix that every matching type shares, then proposes the first suffix of
        /// the current kind that no type uses after this separator.
        /// </summary>
        void customSeparatorTextbox_TextChanged(object sender, EventArgs e)
        {
            if (!this.noFamilies)
            {
                TextBox separatorBox = sender as TextBox;


                Dictionary<FamilySymbol, string> familySymbolsWithSeparator = findFamilyTypesHavingSeparator(separatorBox.Text);

                string customSufix = "";
                string formatedName = FormatNameIfPossible(familySymbolsWithSeparator, separatorBox.Text);
                // Setting the name fires customNameTextbox_TextChanged, which may write the
                // separator box again.
                this.customNameTextbox.Text = formatedName;


                // The seed keeps the kind of the current suffix. Digits restart at "1", a
                // non-empty uppercase run at "A", and anything else, including an empty box, at
                // "a". Each write also fires the suffix box's clash check.
                string currentSymbol = this.customSufixTextbox.Text;
                bool isNumber = false;
                try
                {
                    int number = Convert.ToInt32(currentSymbol);
                    isNumber = true;
                }
                catch (System.Exception e1)
                {
                }
                if (isNumber)
                {
                    this.customSufixTextbox.Text = "1";
                    customSufix = "1";
                }
                else if (IsUpper(currentSymbol))
                {
                    if (currentSymbol != "")
                    {
                        this.customSufixTextbox.Text = "A";
                        customSufix = "A";
                    }
                    else
                    {
                        this.customSufixTextbox.Text = "a";
                        customSufix = "a";
                    }


                }

                else
                {
                    this.customSufixTextbox.Text = "a";
                    customSufix = "a"; ;
                }


                var lattestSymbol = getLattestSymbol(separatorBox.Text);







                // Steps the candidate until it clashes with no existing suffix. With types "Door
                // 1" and "Door 2", separator " " and seed "1", the loop tries "1" and "2" and
                // stops at "3". An empty candidate always passes, so the loop also ends when
                // getNextSymbolFromSymbol gives up on a mixed-case value.
                while (isValidSymbol(separatorBox.Text, customSufix, this._family) == false)
                {

                    customSufix = getNextSymbolFromSymbol(customSufix);
                }

                // Writes the free candidate, passing letters through their rank and back. Numeric
                // suffixes return here, before the colour reset at the end.
                if(customSufix != "")
                { 
                bool isNumber2 = false;
                int number = 0;
                try
                {
                    number = Convert.ToInt32(customSufix);
                    isNumber2 = true;
                }
                catch (FormatException)
                {
                }
                if (isNumber2)
                {
                    this.customSufixTextbox.Text = number.ToString();
                    return;
                }

                if (IsLower(customSufix))
                {
                    int newNumber = LetterToNumberLower(customSufix);

                    this.customSufixTextbox.Text = NumberToLetterLower(newNumber);
                }
                else if(IsUpper(customSufix))
                {
                    int newNumber = LetterToNumber(customSufix);

                    this.customSufixTextbox.Text = NumberToLetter(newNumber);
                }

                }
               

                separatorBox.BackColor = System.Drawing.Color.White;
                separatorBox.ForeColor = System.Drawing.Color.Black;
            }

        }

        /// <summary>
        /// Marks the suffix red and disables OK when it matches a suffix found after the current
        /// separator in an existing type name. Otherwise it restores white and enables OK. With no
        /// families nothing is checked, so OK keeps its current state.
        /// </summary>
        void customSufixTextbox_TextChanged(object sender, EventArgs e)
        {
            if (!this.noFamilies)
            {
                TextBox symbolBox = sender as TextBox;
                string symbol = symbolBox.Text;
                if (!isValidSymbol(this.customSeparatorTextbox.Text, symbol, this._family))
                {
                    symbolBox.BackColor = System.Drawing.Color.Red;
                    symbolBox.ForeColor = System.Drawing.Color.Black;
                    this.buttonOK.Enabled = false;
                    return;
                }
                symbolBox.BackColor = System.Drawing.Color.White;
                symbolBox.ForeColor = System.Drawing.Color.Black;
                this.buttonOK.Enabled = true;
            }
           
        }

        /// <summary>
        /// Looks for a separator implied by the types whose names contain the new name, and writes
        /// it only when one is found. Writing it runs the separator handler, which recomputes the
        /// name and the suffix.
        /// </summary>
        void customNameTextbox_TextChanged(object sender, EventArgs e)
        {
            if (!this.noFamilies)
            {
                TextBox nameBox = sender as TextBox;

                Dictionary<FamilySymbol, string> familySymbolsWithSeparator = findFamilyTypesHavingSeparatorBefore(nameBox.Text);

                string formatedSeparator = FormatSeparatorIfPossible(familySymbolsWithSeparator, nameBox.Text);
                if (formatedSeparator != "")
                {
                    this.customSeparatorTextbox.Text = formatedSeparator;
                }
            }
        }

        /// <summary>
        /// Runs after OK, after Cancel and for the close box, since all of them close the form. The
        /// static fields then size and position the next dialog through SetPosition.
        /// </summary>
        private void NamingConfigurationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            locationX = this.Location.X;
            locationY = this.Location.Y;
            formHeight = this.Height;
            formWidth = this.Width;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxStandartTypeNaming = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.labelSuffix = new System.Windows.Forms.Label();
            this.standartNameTextbox = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.standartSufixTextbox = new System.Windows.Forms.TextBox();
            this.standartSeparatorTextbox = new System.Windows.Forms.TextBox();
            this.labelSeparator = new System.Windows.Forms.Label();
            this.groupBoxCustomTypeNaming = new System.Windows.Forms.GroupBox();
            this.customTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.labelSuffix1 = new System.Windows.Forms.Label();
            this.customSufixTextbox = new System.Windows.Forms.TextBox();
            this.labelName1 = new System.Windows.Forms.Label();
            this.customNameTextbox = new System.Windows.Forms.TextBox();
            this.labelSeparator1 = new System.Windows.Forms.Label();
            this.customSeparatorTextbox = new System.Windows.Forms.TextBox();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.standartRadioButton = new System.Windows.Forms.RadioButton();
            this.customRadioButton = new System.Windows.Forms.RadioButton();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelFamily = new System.Windows.Forms.Label();
            this.labelFamilyTypes = new System.Windows.Forms.Label();
            this.familyLabelsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxStandartTypeNaming.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.groupBoxCustomTypeNaming.SuspendLayout();
            this.customTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.familyLabelsTableLayoutPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxStandartTypeNaming
            // 
            this.groupBoxStandartTypeNaming.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxStandartTypeNaming.AutoSize = true;
            this.groupBoxStandartTypeNaming.Controls.Add(this.tableLayoutPanel2);
            this.groupBoxStandartTypeNaming.Location = new System.Drawing.Point(32, 12);
            this.groupBoxStandartTypeNaming.Name = "groupBoxStandartTypeNaming";
            this.groupBoxStandartTypeNaming.Size = new System.Drawing.Size(233, 82);
            this.groupBoxStandartTypeNaming.TabIndex = 0;
            this.groupBoxStandartTypeNaming.TabStop = false;
            this.groupBoxStandartTypeNaming.Text = "Standart type naming";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.labelSuffix, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.standartNameTextbox, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.labelName, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.standartSufixTextbox, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.standartSeparatorTextbox, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.labelSeparator, 1, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(6, 19);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(214, 44);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // labelSuffix
            // 
            this.labelSuffix.AutoSize = true;
            this.labelSuffix.Location = new System.Drawing.Point(168, 0);
            this.labelSuffix.Name = "labelSuffix";
            this.labelSuffix.Size = new System.Drawing.Size(30, 13);
            this.labelSuffix.TabIndex = 5;
            this.labelSuffix.Text = "Sufix";
            // 
            // standartNameTextbox
            // 
            this.standartNameTextbox.Enabled = false;
            this.standartNameTextbox.Location = new System.Drawing.Point(3, 16);
            this.standartNameTextbox.Name = "standartNameTextbox";
            this.standartNameTextbox.Size = new System.Drawing.Size(100, 20);
            this.standartNameTextbox.TabIndex = 0;
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(3, 0);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(35, 13);
            this.labelName.TabIndex = 3;
            this.labelName.Text = "Name";
            this.labelName.Click += new System.EventHandler(this.NameLabel_Click);
            // 
            // standartSufixTextbox
            // 
            this.standartSufixTextbox.Enabled = false;
            this.standartSufixTextbox.Location = new System.Drawing.Point(168, 16);
            this.standartSufixTextbox.Name = "standartSufixTextbox";
            this.standartSufixTextbox.Size = new System.Drawing.Size(39, 20);
            this.standartSufixTextbox.TabIndex = 2;
            // 
            // standartSeparatorTextbox
            // 
            this.standartSeparatorTextbox.Enabled = false;
            this.standartSeparatorTextbox.Location = new System.Drawing.Point(109, 16);
            this.standartSeparatorTextbox.Name = "standartSeparatorTextbox";
            this.standartSeparatorTextbox.Size = new System.Drawing.Size(39, 20);
            this.standartSeparatorTextbox.TabIndex = 1;
            // 
            // labelSeparator
            // 
            this.labelSeparator.AutoSize = true;
            this.labelSeparator.Location = new System.Drawing.Point(109, 0);
            this.labelSeparator.Name = "labelSeparator";
            this.labelSeparator.Size = new System.Drawing.Size(53, 13);
            this.labelSeparator.TabIndex = 4;
            this.labelSeparator.Text = "Separator";
            // 
            // groupBoxCustomTypeNaming
            // 
            this.groupBoxCustomTypeNaming.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxCustomTypeNaming.AutoSize = true;
            this.groupBoxCustomTypeNaming.Controls.Add(this.customTableLayoutPanel);
            this.groupBoxCustomTypeNaming.Location = new System.Drawing.Point(32, 100);
            this.groupBoxCustomTypeNaming.Name = "groupBoxCustomTypeNaming";
            this.groupBoxCustomTypeNaming.Size = new System.Drawing.Size(233, 82);
            this.groupBoxCustomTypeNaming.TabIndex = 1;
            this.groupBoxCustomTypeNaming.TabStop = false;
            this.groupBoxCustomTypeNaming.Text = "Custom type naming";
            // 
            // customTableLayoutPanel
            // 
            this.customTableLayoutPanel.AutoSize = true;
            this.customTableLayoutPanel.ColumnCount = 3;
            this.customTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.customTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.customTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.customTableLayoutPanel.Controls.Add(this.labelSuffix1, 2, 0);
            this.customTableLayoutPanel.Controls.Add(this.customSufixTextbox, 2, 1);
            this.customTableLayoutPanel.Controls.Add(this.labelName1, 0, 0);
            this.customTableLayoutPanel.Controls.Add(this.customNameTextbox, 0, 1);
            this.customTableLayoutPanel.Controls.Add(this.labelSeparator1, 1, 0);
            this.customTableLayoutPanel.Controls.Add(this.customSeparatorTextbox, 1, 1);
            this.customTableLayoutPanel.Location = new System.Drawing.Point(6, 19);
            this.customTableLayoutPanel.Name = "customTableLayoutPanel";
            this.customTableLayoutPanel.RowCount = 2;
            this.customTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.customTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.customTableLayoutPanel.Size = new System.Drawing.Size(214, 43);
            this.customTableLayoutPanel.TabIndex = 0;
            // 
            // labelSuffix1
            // 
            this.labelSuffix1.AutoSize = true;
            this.labelSuffix1.Location = new System.Drawing.Point(168, 0);
            this.labelSuffix1.Name = "labelSuffix1";
            this.labelSuffix1.Size = new System.Drawing.Size(30, 13);
            this.labelSuffix1.TabIndex = 11;
            this.labelSuffix1.Text = "Sufix";
            this.labelSuffix1.Click += new System.EventHandler(this.label4_Click);
            // 
            // customSufixTextbox
            // 
            this.customSufixTextbox.Location = new System.Drawing.Point(168, 16);
            this.customSufixTextbox.Name = "customSufixTextbox";
            this.customSufixTextbox.Size = new System.Drawing.Size(39, 20);
            this.customSufixTextbox.TabIndex = 8;
            this.customSufixTextbox.TextChanged += new System.EventHandler(this.customSufixTextbox_TextChanged);
            // 
            // labelName1
            // 
            this.labelName1.AutoSize = true;
            this.labelName1.Location = new System.Drawing.Point(3, 0);
            this.labelName1.Name = "labelName1";
            this.labelName1.Size = new System.Drawing.Size(35, 13);
            this.labelName1.TabIndex = 9;
            this.labelName1.Text = "Name";
            // 
            // customNameTextbox
            // 
            this.customNameTextbox.Location = new System.Drawing.Point(3, 16);
            this.customNameTextbox.Name = "customNameTextbox";
            this.customNameTextbox.Size = new System.Drawing.Size(100, 20);
            this.customNameTextbox.TabIndex = 6;
            this.customNameTextbox.TextChanged += new System.EventHandler(this.customNameTextbox_TextChanged);
            // 
            // labelSeparator1
            // 
            this.labelSeparator1.AutoSize = true;
            this.labelSeparator1.Location = new System.Drawing.Point(109, 0);
            this.labelSeparator1.Name = "labelSeparator1";
            this.labelSeparator1.Size = new System.Drawing.Size(53, 13);
            this.labelSeparator1.TabIndex = 10;
            this.labelSeparator1.Text = "Separator";
            // 
            // customSeparatorTextbox
            // 
            this.customSeparatorTextbox.Location = new System.Drawing.Point(109, 16);
            this.customSeparatorTextbox.Name = "customSeparatorTextbox";
            this.customSeparatorTextbox.Size = new System.Drawing.Size(39, 20);
            this.customSeparatorTextbox.TabIndex = 7;
            this.customSeparatorTextbox.TextChanged += new System.EventHandler(this.customSeparatorTextbox_TextChanged);
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Location = new System.Drawing.Point(12, 224);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.Size = new System.Drawing.Size(253, 180);
            this.dataGridView.TabIndex = 2;
            // 
            // standartRadioButton
            // 
            this.standartRadioButton.AutoSize = true;
            this.standartRadioButton.Checked = true;
            this.standartRadioButton.Location = new System.Drawing.Point(12, 21);
            this.standartRadioButton.Name = "standartRadioButton";
            this.standartRadioButton.Size = new System.Drawing.Size(14, 13);
            this.standartRadioButton.TabIndex = 3;
            this.standartRadioButton.TabStop = true;
            this.standartRadioButton.UseVisualStyleBackColor = true;
            this.standartRadioButton.CheckedChanged += new System.EventHandler(this.standartRadioButton_CheckedChanged);
            // 
            // customRadioButton
            // 
            this.customRadioButton.AutoSize = true;
            this.customRadioButton.Location = new System.Drawing.Point(12, 109);
            this.customRadioButton.Name = "customRadioButton";
            this.customRadioButton.Size = new System.Drawing.Size(14, 13);
            this.customRadioButton.TabIndex = 4;
            this.customRadioButton.UseVisualStyleBackColor = true;
            this.customRadioButton.CheckedChanged += new System.EventHandler(this.customRadioButton_CheckedChanged);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(3, 3);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // labelFamily
            // 
            this.labelFamily.AutoSize = true;
            this.labelFamily.Location = new System.Drawing.Point(3, 0);
            this.labelFamily.Name = "labelFamily";
            this.labelFamily.Size = new System.Drawing.Size(42, 13);
            this.labelFamily.TabIndex = 6;
            this.labelFamily.Text = "Family: ";
            // 
            // labelFamilyTypes
            // 
            this.labelFamilyTypes.AutoSize = true;
            this.labelFamilyTypes.Location = new System.Drawing.Point(3, 13);
            this.labelFamilyTypes.Name = "labelFamilyTypes";
            this.labelFamilyTypes.Size = new System.Drawing.Size(68, 13);
            this.labelFamilyTypes.TabIndex = 7;
            this.labelFamilyTypes.Text = "FamilyTypes:";
            // 
            // familyLabelsTableLayoutPanel
            // 
            this.familyLabelsTableLayoutPanel.AutoSize = true;
            this.familyLabelsTableLayoutPanel.ColumnCount = 1;
            this.familyLabelsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.familyLabelsTableLayoutPanel.Controls.Add(this.labelFamily, 0, 0);
            this.familyLabelsTableLayoutPanel.Controls.Add(this.labelFamilyTypes, 0, 1);
            this.familyLabelsTableLayoutPanel.Location = new System.Drawing.Point(12, 188);
            this.familyLabelsTableLayoutPanel.Name = "familyLabelsTableLayoutPanel";
            this.familyLabelsTableLayoutPanel.RowCount = 2;
            this.familyLabelsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.familyLabelsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.familyLabelsTableLayoutPanel.Size = new System.Drawing.Size(200, 31);
            this.familyLabelsTableLayoutPanel.TabIndex = 8;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonOK, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(103, 410);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(162, 29);
            this.tableLayoutPanel1.TabIndex = 9;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(84, 3);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // NamingConfigurationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(273, 446);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.familyLabelsTableLayoutPanel);
            this.Controls.Add(this.customRadioButton);
            this.Controls.Add(this.standartRadioButton);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.groupBoxCustomTypeNaming);
            this.Controls.Add(this.groupBoxStandartTypeNaming);
            this.Name = "NamingConfigurationForm";
            this.ShowIcon = false;
            this.Text = "Configuration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NamingConfigurationForm_FormClosing);
            this.Load += new System.EventHandler(this.NewTypeNamingForm_Load);
            this.groupBoxStandartTypeNaming.ResumeLayout(false);
            this.groupBoxStandartTypeNaming.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.groupBoxCustomTypeNaming.ResumeLayout(false);
            this.groupBoxCustomTypeNaming.PerformLayout();
            this.customTableLayoutPanel.ResumeLayout(false);
            this.customTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.familyLabelsTableLayoutPanel.ResumeLayout(false);
            this.familyLabelsTableLayoutPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion



        /// <summary>
        /// Character classes assigned by GetSymbolType. GetMarkAlgorithm compares them to find
        /// where a name switches class.
        /// </summary>
        private enum SymbolType
        {
            /// <summary>
            /// Returned only if classifying the character throws.
            /// </summary>
            Undefined,
            Numeric,
            Lower,
            Upper
        }
    }


}
