/*
 * Runs the main window: loads the product settings (known paths and the last path) from
 * EntityDocumentation.xml beside the executable and writes them back on close. The chosen path
 * becomes Helper.ProductBinPath, and the product prefix then picks which
 * Documentation.{prefix}.xml is read into Helper.Header. An AssemblyResolve handler, registered
 * when the window is initialized, loads assemblies the runtime cannot find from the last path;
 * after a load it records that path and locks the path selector. Each button opens its dialog only
 * after the product path check passes, and Save stamps version strings before writing the header.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using EntityDocumentation.Data;
using EntityDocumentation.Overview;
using EntityDocumentation.Html;

namespace EntityDocumentation
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Replaced by the instance read in Window_Loaded, which passes it by reference.
        /// </summary>
        Product _product = new Product();
        
        public MainWindow()
        {
            InitializeComponent();
        }

        bool IsProductPathValid()
        {
            // On an invalid path, shows the error and returns false so the caller opens no dialog.
            bool result = Helper.IsProductPathValid;

            if (!result)
            {
                MessageBox.Show(string.Format("Product path {0} is not a valid.{1}Please ensure a valid product path is entered.", Helper.ProductBinPath, Environment.NewLine), Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return result;
        }

        private void ClickMaintainEntity(object sender, RoutedEventArgs e)
        {
			if(true == IsProductPathValid())
			{
                Overview.Entity entity = new Overview.Entity();
                entity.ShowDialog();
			}
        }

        /// <summary>
        /// Adds the last path to the known list once, comparing case-insensitively; nothing is
        /// added once the selector has been locked.
        /// </summary>
        void AddProduct()
        {
            if (true == filePath.IsEnabled)
            {
                bool ok = true;

                foreach (FilePath path in _product.Path)
                {
                    if (path.Path.ToLower() == _product.LastPath.ToLower())
                    {
                        ok = false;
                        break;
                    }
                }
                if (ok == true)
                {
                    _product.Path.Add(new FilePath { Path = _product.LastPath });
                }
            }
        }

        void AddPath()
        {
            Helper.ProductBinPath = _product.LastPath;
        }

        /// <summary>
        /// Before searching, remembers the current path and makes it the product bin path. A name
        /// matching an assembly this program references maps to a .dll in the last path without a
        /// file check. Any other name is looked for as a file and is dropped if absent. Returning
        /// null tells the runtime the assembly was not found here.
        /// </summary>
        Assembly currentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            AddProduct();
            AddPath();
            Assembly myAssembly;

            string path = "";

            #region Resolve referenced assemblies from the product path

            Assembly domainAssembly = Assembly.GetExecutingAssembly();

            AssemblyName[] referencedAssemblies = domainAssembly.GetReferencedAssemblies();

            foreach (AssemblyName an in referencedAssemblies)
            {
                // Compares only the simple name before the first comma, so version and key
                // differences are ignored; a name without a comma is taken whole.
                if (an.FullName.Substring(0, an.FullName.IndexOf(",")) == args.Name.Split(',')[0])
                {
                    path = _product.LastPath;

                    if (!path.EndsWith("\\"))
                    {
                        path += "\\";
                    }

                    path = path + args.Name.Split(',')[0] + ".dll";

                    break;
                }
            }
            #endregion

            if (string.IsNullOrEmpty(path))
            {
                path = _product.LastPath;

                if (!path.EndsWith("\\"))
                {
                    path += "\\";
                }

                // This single name is looked up as an .exe; all others as .dll.
                if (args.Name.Split(',')[0] == "Exact.Synchronization.WinServiceHost")
                { 
                    path = path + args.Name.Split(',')[0] + ".exe";  
                }
                else
                { 
                    path = path + args.Name.Split(',')[0] + ".dll";
                }

                if (!File.Exists(path))
                {
                    path = "";
                }
            }

            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            myAssembly = Assembly.LoadFrom(path);

            // Once an assembly has been loaded from this path, the path can no longer be changed
            // in the selector.
            filePath.IsEnabled = false;

            return myAssembly;
        }

        /// <summary>
        /// A path typed as "C:\bin\" is stored as "C:\bin" before use; an empty or blank entry is
        /// ignored.
        /// </summary>
        private void filePath_LostFocus(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(_product.LastPath))
            {
                return;
            }
            if (_product.LastPath.EndsWith("\\"))
            {
                _product.LastPath = _product.LastPath.Remove(_product.LastPath.LastIndexOf("\\"));
            }
            AddPath();

            FilePathSelected();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // If the settings file cannot be read, the window closes and nothing else is set up.
            if (false == Helper.ReadSetting<Product>(ref _product, string.Format("{0}\\EntityDocumentation.xml", AppDomain.CurrentDomain.BaseDirectory)))
            {
                Close();
                return;
            }
            if (_product.LastPath == null)
            {
                _product.LastPath = string.Empty;
            }
            if (_product.Path == null)
            {
                _product.Path = new System.Collections.Generic.List<FilePath>();
            }
            filePath.ItemsSource = _product.Path;

            // When a specific utilities DLL sits beside the executable, the application's own
            // folder is used as the product path and cannot be changed.
            if (File.Exists(string.Format("{0}\\Exact.Utilities.DLL", AppDomain.CurrentDomain.BaseDirectory)))
            {
                // BaseDirectory "C:\app\" gives "C:\app"; the trailing backslash is removed.
                _product.LastPath = AppDomain.CurrentDomain.BaseDirectory.Remove(AppDomain.CurrentDomain.BaseDirectory.LastIndexOf("\\"));

                Helper.ProductBinPath = _product.LastPath;

                filePath.IsEnabled = false;
            }
            if (string.IsNullOrEmpty(Helper.ProductBinPath))
            {
                Helper.ProductBinPath = _product.LastPath;
            }

            // Gives the header an empty area list before any prefix is known, so code reading it
            // never meets null.
            Helper.Header.SolutionArea = new SolutionAreaList();

            FilePathSelected();           
                

            // Bound only after paths and header are set, so the first binding sees final values.
            main.DataContext = _product;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Saves the known paths and last path for the next start.
            Helper.WriteSetting<Product>(_product, string.Format("{0}\\EntityDocumentation.xml", AppDomain.CurrentDomain.BaseDirectory));
        }

        private void Window_Initialized(object sender, EventArgs e)
        {
            AppDomain currentDomain = AppDomain.CurrentDomain;
            // Registered at initialization, before Loaded reads settings and resolves the product
            // prefix, so assemblies needed then can be found.
            currentDomain.AssemblyResolve += new ResolveEventHandler(currentDomain_AssemblyResolve);
        }

        private void ClickImportFromServiceLocator(object sender, RoutedEventArgs e)
        {
			if(true == IsProductPathValid())
			{
                ImportFromServiceLocator import = new ImportFromServiceLocator();
                import.ShowDialog();
			}
        }

        private void ClickGenerateHtml(object sender, RoutedEventArgs e)
        {
			if(true == IsProductPathValid())
			{
                Html.Entity htmlEntity = new Html.Entity(false);
                htmlEntity.ShowDialog();
			}
        }

        private void ClickViewHtml(object sender, RoutedEventArgs e)
        {
			if(true == IsProductPathValid())
			{
                Html.Entity htmlEntity = new Html.Entity(true);
                htmlEntity.ShowDialog();
			}
        }

        private void filePathSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _product.LastPath = (string)filePath.SelectedValue;
            AddPath();

            FilePathSelected();
        }

        /// <summary>
        /// Reloads the documentation header when the product prefix changes. Without a prefix, or
        /// with the same prefix already loaded, the in-memory header is kept unchanged.
        /// </summary>
        void FilePathSelected()
        {
            string prefix = Helper.ProductPrefix;

            if (string.IsNullOrEmpty(prefix))
            {
                return;
            }
            if (prefix == Helper.Header.Prefix)
            {
                return;
            }

            // Prefix "XY" gives "{domain path}\xmd\Documentation.XY.xml".
            string filePath = string.Format("{0}\\xmd\\Documentation.{1}.xml", Helper.DocumentationDomainPath, prefix);

            // Closes the window when the header file cannot be read.
            if (false == Helper.ReadSetting<DocumentHeader>(ref Helper.Header, filePath))
            {
                Close();
            }

            Helper.Header.Prefix = prefix;
            // A saved header without areas still ends up with an empty list.
            if (Helper.Header.SolutionArea == null)
            {
                Helper.Header.SolutionArea = new SolutionAreaList();
            }


            Helper.SetProductRelease();
        }

        private void ClickMaintainEntityProvier(object sender, RoutedEventArgs e)
        {
			if(true == IsProductPathValid())
			{
                Overview.EntityProvider entityProvider = new Overview.EntityProvider();
                entityProvider.ShowDialog();
			}
        }

        private void ClickMaintainEntitiesProvier(object sender, RoutedEventArgs e)
        {
			if(true == IsProductPathValid())
			{
                Overview.EntitiesProvider entitiesProvider = new Overview.EntitiesProvider();
                entitiesProvider.ShowDialog();
			}
        }

        private void ClickSave(object sender, RoutedEventArgs e)
        {
            string prefix = Helper.ProductPrefix;

            if (string.IsNullOrEmpty(prefix))
            {
                MessageBox.Show("Unregconized product", Title, MessageBoxButton.OK, MessageBoxImage.Error);

                return;
            }

            // Each area's version list must be turned into its SavedVersion string first, since
            // only that string is saved.
            foreach (SolutionArea solutionArea in Helper.Header.SolutionArea)
            {
                solutionArea.BuildSaveVersion();
            }

            {
                string filePath = string.Format("{0}\\xmd\\Documentation.{1}.xml", Helper.DocumentationDomainPath, prefix);

                Helper.WriteSetting<DocumentHeader>(Helper.Header, filePath);
            }
        }

        private void ClickMaintainAction(object sender, RoutedEventArgs e)
        {
            if (true == IsProductPathValid())
            {
                Overview.Action action = new Overview.Action();
                action.ShowDialog();
            }
        }

        private void ClickMaintainActionProvider(object sender, RoutedEventArgs e)
        {
            if (true == IsProductPathValid())
            {
                Overview.ActionProvider actionProvider = new Overview.ActionProvider();
                actionProvider.ShowDialog();
            }
			
        }

    }
}
