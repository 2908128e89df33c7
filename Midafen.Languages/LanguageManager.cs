using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Xml;
using Midafen.WPFAddOn;

namespace Midafen.Languages
{
    /// <summary>
    /// The language manager is used to manage the use of different languages for a respective wpf application.
    /// If one wants to use multiple languages, one has to define an own lng-file for each language.
    /// The xml file then has to be put into subfolder named Languages. This folder has to be place into the application folder.
    /// In the Lng-file one can specify the language (e.g. "Deutsch") as a identification text and one has to define entries which refer to the
    /// target text in the respective key file.
    ///
    /// How to use:
    ///
    /// 1. Define a resource within the main window (it's best not to define the resource within the "App.xaml" file) you use within this application:
    /// e.g. Resources.Add("languageDataProvider", new LanguageManager());
    /// where languageDataProvider is the resource key and "LanguageManager" is the type of the resource.
    /// For this resource there is not one single language file to define but for each language there is one lng-file which has to be
    /// stored in the directory: '/Languages'. The identification entry in a lng - file is used to identify if a lng-file is valid or not
    /// and should be equal for every lng-file used in respective application scenario.
    ///
    /// 2. Add a 'Identification' value to the previously defined resource at the data binding
    /// where one can insert binding commands to refer to certain values which are defined in the respective lng-file.
    /// e.g. &lt;local:LanguageManager x:Key="languageDataProvider" Identification="{Binding Source={StaticResource resources}, Path=Identification}"&gt;
    ///
    /// 3. Load the language using the 'languageDataProvider' resource and for the first time the 'ChangeLanguage' function
    /// e.g. languageDataProvider.ChangeLanguage(Properties.Settings.Default.Language); (to load with the previously set default language)
    ///
    /// 4. Call resources defined in the currently selected *.lng-file
    /// e.g. Text="{Binding Source={StaticResource languageDataProvider}, Path=/ENTITY_1}"
    ///
    /// </summary>
    public class LanguageManager : XmlDataProvider
    {
        /// <summary>
        /// 'LANGUAGES_PATH' defines the name of the folder where respective lng-files have to be placed.
        /// </summary>
        private const string LANGUAGES_PATH = "Languages";

        private Dictionary<string, string> mLanguages = new Dictionary<string, string>();

        private Dictionary<string, string> mLanguageTexts = new Dictionary<string, string> { { "TestItem3", "Hallo" } };

        /// <summary>
        /// 'mLanguage' represents that property which can change dynamically during runtime due to the fact that there are used binding commands on the respective wpf frames.
        /// </summary>
        private DependencyPropertyHelper<string> mLanguage;

        /// <summary>
        /// 'mIdentification' holds the identification (root element name) which a valid lng-file must have.
        /// </summary>
        private DependencyPropertyHelper<string> mIdentification;

        private string mLanguagePath;

        /// <summary>
        /// This event will be fired if the language will in fact be switched by the 'Language' property.
        /// </summary>
        public event EventHandler LanguageChanged;

        /// <summary>
        /// Read-property which gives a path the respective lng-files.
        /// </summary>
        private string LanguagePath
        {
            // Computed once and cached; if the assembly location cannot be resolved, the relative
            // fallback "\Languages" is kept and cached as well.
            get
            {
                if (String.IsNullOrEmpty(mLanguagePath))
                {
                    mLanguagePath = @"\" + LANGUAGES_PATH;
                    try
                    {
                        // CodeBase is a file URI, so the folder is turned back into a local path
                        // through Uri, e.g. "C:\App\Languages" for a program in "C:\App".
                        var codebase = Assembly.GetExecutingAssembly().GetName().CodeBase;
                        if (!String.IsNullOrEmpty(codebase))
                        {
                            var directoryName = Path.GetDirectoryName(codebase);
                            if (!String.IsNullOrEmpty(directoryName))
                            {
                                var uri = new Uri(directoryName);
                                mLanguagePath = uri.LocalPath + @"\" + LANGUAGES_PATH;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                return mLanguagePath;
            }
        }

        /// <summary>
        /// Read-write-property which is used to get or set the language dynamically during runtime.
        /// </summary>
        public string Language
        {
            get
            {
                try
                {
                    if (mLanguage == null)
                    {
                        mLanguage = new DependencyPropertyHelper<string>();
                    }

                    return mLanguage.Value;
                }
                catch (Exception)
                {
                }

                return string.Empty;
            }

            set
            {
                try
                {
                    if (mLanguage == null)
                    {
                        mLanguage = new DependencyPropertyHelper<string>();
                    }

                    // The value is stored even when it is not a known language yet, so a language
                    // set before Identification is applied once the files are scanned.
                    mLanguage.Value = value;
                    // SetLanguage points the bindings at the file and LoadLanguageFile fills the
                    // lookup used by GetText; both read the stored value.
                    SetLanguage();
                    LoadLanguageFile();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Read-write-property which is used to get or set the identification of valid lng-files.
        /// </summary>
        public string Identification
        {
            get
            {
                try
                {
                    if (mIdentification == null)
                    {
                        mIdentification = new DependencyPropertyHelper<string>();
                    }

                    return mIdentification.Value;
                }
                catch (Exception)
                {
                }

                return string.Empty;
            }

            set
            {
                try
                {
                    if (mIdentification == null)
                    {
                        mIdentification = new DependencyPropertyHelper<string>();
                    }

                    mIdentification.Value = value;
                    // The files must be scanned before SetLanguage, which only switches to a
                    // language found in that scan.
                    InitLanguages();

                    // Binding paths are resolved below the root element, whose name equals the
                    // identification.
                    XPath = mIdentification.Value;
                    SetLanguage();
                    LoadLanguageFile();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Returns a readonly collection of possible languages.
        /// </summary>
        /// <returns>An IEnumerable of language strings.</returns>
        public IEnumerable<string> GetLanguages()
        {
            try
            {
                // A copy is returned, so callers cannot change the set of known languages.
                return mLanguages.Keys.ToArray();
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Switches to the given language, if it is one of the known languages, and loads its texts.
        /// </summary>
        public void ChangeLanguage(string newLanguage)
        {
            try
            {
                // An empty or unknown name is ignored and the current language stays active.
                if (String.IsNullOrEmpty(newLanguage) || !mLanguages.ContainsKey(newLanguage))
                {
                    return;
                }

                Language = newLanguage;
                LoadLanguageFile();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// with this method one can retrieve a certain item from the language file by the 'entry name'.
        /// So the entry name is equal to the entry name within the actual language file.
        ///
        /// Moreover the function can also be provided by one' or more additional arguments.
        /// </summary>
        public string GetText(string entryName, params object[] args)
        {
            try
            {
                var argResult = GetEntry(entryName);

                if (!String.IsNullOrEmpty(argResult))
                {
                    // Placeholders are replaced as plain text, e.g. "Saved {0} of {1}" with (3, 5)
                    // gives "Saved 3 of 5". A placeholder without a matching argument stays as
                    // written, and a null argument makes the call return an empty string.
                    for (var i = 0; i < args.Length; i++)
                    {
                        // Replace strings like {0}, {1} ...
                        var key = "{" + i + "}";
                        argResult = argResult.Replace(key, args[i].ToString());
                    }
                }

                return argResult;
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Rebuilds the map from language name to file path out of every *.lng file whose root
        /// element name equals Identification.
        /// </summary>
        private void InitLanguages()
        {
            try
            {
                var files = Directory.GetFiles(LanguagePath, "*.lng");
                if (files.Length == 0)
                {
                    var text =
                        string.Format("The LanguageManager could not find any *.lng language file at the location: {0}",
                            LanguagePath);
                    MessageBox.Show(text);
                    throw new FileNotFoundException(text);
                }

                // The map is replaced before the loop, so a scan stopped by a bad file leaves only
                // the languages read up to that file.
                mLanguages = new Dictionary<string, string>();
                var document = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while loading.
                document.XmlResolver = null;
                foreach (var path in files)
                {
                    document.Load(path);
                    var root = document.DocumentElement;
                    if (root == null || root.Name != mIdentification.Value)
                    {
                        continue;
                    }

                    // Files with the right root but no LanguageName element are skipped; a
                    // LanguageName without a Value attribute stops the scan.
                    var languageName = root.SelectSingleNode("LanguageName");
                    if (languageName == null || languageName.Attributes == null)
                    {
                        continue;
                    }

                    if (languageName.Attributes["Value"] == null)
                    {
                        var text =
                            string.Format(
                                "The language file: '{0}' has a wrong format. Use 'Value' to indicate the value of the language item!",
                                path);
                        MessageBox.Show(text);
                        throw new ArgumentException(text);
                    }

                    // Two files with the same language name make Add throw, which stops the scan.
                    mLanguages.Add(languageName.Attributes["Value"].Value, path);
                }

                if (mLanguages.Count == 0)
                {
                    var text =
                        string.Format(
                            "The LanguageManager could not find any valid *.lng language file at the location: {0} with identification: {1}",
                            LanguagePath, mIdentification.Value);
                    MessageBox.Show(text);
                    throw new FileFormatException(text);
                }
            }
            catch (Exception)
            {
            }
        }

        private void SetLanguage()
        {
            try
            {
                if (mLanguage == null || String.IsNullOrEmpty(mLanguage.Value))
                {
                    return;
                }

                if (mLanguages == null || mLanguages.Count == 0 || !mLanguages.ContainsKey(mLanguage.Value))
                {
                    return;
                }

                // Setting Source makes the bound elements reload from this file.
                Source = new Uri(mLanguages[mLanguage.Value], UriKind.Absolute);
                if (LanguageChanged != null)
                {
                    // Fired only when a known language was applied; the event arguments are always
                    // null.
                    LanguageChanged(this, null);
                }
            }
            catch (Exception)
            {
            }
        }

        private void LoadLanguageFile()
        {
            try
            {
                // Cleared first, so an unknown or empty language leaves no texts from the previous
                // one.
                mLanguageTexts = new Dictionary<string, string>();                
                if (string.IsNullOrEmpty(Language) || !mLanguages.ContainsKey(Language))
                {
                    return;
                }

                var doc = new XmlDocument();                
                doc.XmlResolver = null;
                doc.Load(mLanguages[Language]);
                var root = doc.DocumentElement;
                if (root == null)
                {
                    MessageBox.Show("Root is null");
                    return;
                }

                // Only direct children of the root are read, each element name being a key; when a
                // name repeats, its first entry is kept.
                foreach (var node in root.ChildNodes.OfType<XmlNode>())
                {
                    if (node.Attributes != null && node.Attributes["Value"] != null &&
                        !mLanguageTexts.ContainsKey(node.Name))
                    {
                        mLanguageTexts.Add(node.Name, node.Attributes["Value"].Value);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private string GetEntry(string entryName)
        {
            try
            {
                if (String.IsNullOrEmpty(entryName))
                {
                    return string.Empty;
                }

                if (mLanguageTexts.ContainsKey(entryName))
                {
                    return mLanguageTexts[entryName];
                }
            }
            catch (Exception)
            {
            }

            // An unknown key is returned as it is, so a missing text shows its key instead of
            // nothing.
            return entryName;
        }
    }
}
