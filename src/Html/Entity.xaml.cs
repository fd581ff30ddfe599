/*
 * Generates a set of linked HTML documentation pages for entities, actions and their providers
 * from the data in Helper.Header, then shows the main page in the window's browser control. All of
 * this runs once, on the first activation. The progress bars and column maps are set up first,
 * then the product prefix is read, and unless the window is view-only the generators write their
 * files. Each column map pairs a property name, read by reflection from a row object, with a
 * header caption, so one map drives both a table's header and its cells. Top-level pages go to
 * DocumentationDomainPath and link to detail pages as html\<prefix>.<kind>.<name>.html.
 * DocumentationHtmlPath, to which file names are appended directly, must therefore name that html
 * folder, trailing separator included, for the links to resolve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.IO;

using Exact.Services.MetaModel.Entity;
using Exact.Services.MetaModel.Entity.Data;
using System.Reflection;
using System.Windows.Controls;


namespace EntityDocumentation.Html
{
	public partial class Entity : Window
	{
    /// <summary>
    /// When true, the first activation skips all generation and only opens the main page, which is
    /// then not written by this window.
    /// </summary>
    private bool viewOnly;
    /// <summary>
    /// Set on the first Activated event so generation runs once per window; a second round of Add
    /// calls with the same keys would also make the column dictionaries throw.
    /// </summary>
    private bool loaded = false;
    /// <summary>
    /// Three progress displays. mainProgress counts the eight generation steps, solutionProgress
    /// counts the solution areas, and detailsProgress counts the entities or actions within one
    /// area. They are created in InitializeProgressBar, which must run before any generator reports
    /// progress.
    /// </summary>
    private Data.ProgressBar mainProgress;
    private Data.ProgressBar solutionProgress;
    private Data.ProgressBar detailsProgress;
    /// <summary>
    /// Opening tag shared by every table on every generated page; each caller appends the matching
    /// closing tag itself.
    /// </summary>
    private const string tableConstantStart = "<table border=\"1\" cellspacing=\"1\" style=\"border-collapse: collapse\">";
    /// <summary>
    /// Header cell format: {0} receives the column caption and {1} the text that follows the cell,
    /// which every caller passes as Environment.NewLine.
    /// </summary>
    private const string headerTextFormat = "<td bgcolor=#C0504D><font color=white><b>{0}</b></td>{1}";
    /// <summary>
    /// Shaded cell opening used for rows where the alternating index flag is false, so the first
    /// data row of each table is shaded; the unshaded counterpart is a plain &lt;td&gt;.
    /// </summary>
    private const string alternateColorFormat = "<td bgColor=#EFD3D2>";
    /// <summary>
    /// Centered, unshaded cell used for boolean columns so the check image sits in the middle of
    /// the cell.
    /// </summary>
    private const string centerAlignedFormat = "<td align=\"center\">";
    /// <summary>
    /// Shaded and centered variant, used for boolean cells in shaded rows.
    /// </summary>
    private const string alternateColorCenterAlignedFormat = "<td bgColor=#EFD3D2 align=\"center\">";

    /// <summary>
    /// Column maps: each key is a public property name read by reflection from the row object, and
    /// each value is the caption printed in the header. The header loop and the value loop walk the
    /// same dictionary, so captions and cells stay aligned. A key that is not a property of the
    /// row's type makes GetProperty return null, and the following GetValue call then throws.
    /// </summary>
    private Dictionary<string, string> _entityColumn = new Dictionary<string, string>();
    private Dictionary<string, string> _propertyColumn = new Dictionary<string, string>();
    private Dictionary<string, string> _extendedPropertyColumn = new Dictionary<string, string>();
    private Dictionary<string, string> _detailPropertyColumn = new Dictionary<string, string>();
    private Dictionary<string, string> _entityProviderColumn = new Dictionary<string, string>();
    private Dictionary<string, string> _entitiesProviderColumn = new Dictionary<string, string>();
    private Dictionary<string, string> _actionColumn = new Dictionary<string, string>();
    private Dictionary<string, string> _actionPropertyColumn = new Dictionary<string, string>();
    private Dictionary<string, string> _actionExtendedPropertyColumn = new Dictionary<string, string>();
    private Dictionary<string, string> _actionDetailPropertyColumn = new Dictionary<string, string>();

    /// <summary>
    /// Product prefix taken from Helper.ProductPrefix at first activation. It starts every
    /// generated file name and every link, so it must be set before any generator runs.
    /// </summary>
    private string _product = string.Empty;        
    
		public Entity(bool viewOnly)
		{
			this.InitializeComponent();
			
			// Insert code required on object creation below this point.
      this.viewOnly = viewOnly;
		}
		
		void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
		}		
		
    /// <summary>
    /// Activated fires each time the window gains focus, so the loaded flag limits the work to the
    /// first activation. The order matters: progress bars and column maps come first, then the
    /// product prefix, and only then the pages, because all generators read those fields.
    /// </summary>
    private void Window_Activated(object sender, EventArgs e)
    {
      if (!loaded)
      {
        loaded = true;
        InitializeProgressBar();

        SetEntityColumns();
        SetPropertyColumns();
        SetEntityProviderColumns();
        SetEntitiesProviderColumns();
        SetActionColumns();
        SetActionPropertyColumns();

        _product = Helper.ProductPrefix;
        if (string.IsNullOrEmpty(_product))
        {
          // Returning here leaves loaded set, so later activations do not retry and the browser
          // stays empty.
          MessageBox.Show("Unrecognized product", this.Title, MessageBoxButton.OK, MessageBoxImage.Error);
          return;
        }
        
        // The main page lives directly in the documentation domain folder: prefix P gives
        // DocumentationDomainPath\P.Main.html. Detail pages go to DocumentationHtmlPath instead.
        string serviceFileName = string.Format(@"{0}\{1}.Main.html", Helper.DocumentationDomainPath, _product);

        if (!viewOnly)
        {
          // The range 0 to 8 matches the eight Progress calls that follow: one inside
          // GenerateServiceHtml and one at the start of each of the seven other generators.
          mainProgress.Start(0, 8);

          // Each call below writes its own set of files and reports one step on mainProgress.
          File.WriteAllText(serviceFileName, GenerateServiceHtml()); 
          GenerateEntityProvidersOverviewHtml();
          GenerateEntitiesProvidersOverviewHtml();
          GeneratePropertiesDetailsOverviewHtml();
          GenerateEntitiesOverviewHtml();
          GenerateActionsOverviewHtml();
          GenerateActionPropertiesOverviewHtml();
          GenerateActionProvidersOverviewHtml();
        }

        mainProgress.Stop();
        // The page is opened by absolute file URI. In view-only mode nothing above is written, so
        // the page shown must already exist from an earlier generation.
        brw.Navigate(new Uri(serviceFileName));
      }
    }

    /// <summary>
    /// Pairs each bar control from the window's markup with its text label.
    /// </summary>
    private void InitializeProgressBar()
    {
      mainProgress = new Data.ProgressBar(this.progressBarMain, this.progressTextMain);
      solutionProgress = new Data.ProgressBar(this.progressBarSolution, this.progressTextSolution);
      detailsProgress = new Data.ProgressBar(this.progressBarDetails, this.progressTextDetails);
    }

    /// <summary>
    /// The order of the Add calls here is the column order of the entity overview table. Name,
    /// EntityProviderName, EntitiesProviderName and Remarks must stay keys, because the row
    /// renderer gives those four special links.
    /// </summary>
    private void SetEntityColumns()
    {
      _entityColumn.Add("Name", "Name");
      _entityColumn.Add("NameKnownInRest", "Name (known in REST)");
      _entityColumn.Add("CanCreate", "Can create");
      _entityColumn.Add("CanRetrieve", "Can retrieve");
      _entityColumn.Add("CanUpdate", "Can update");
      _entityColumn.Add("CanDelete", "Can delete");
      _entityColumn.Add("CanSave", "Can save");
      _entityColumn.Add("CanOpenNew", "Can open new");
      _entityColumn.Add("CanValidate", "Can validate");
      _entityColumn.Add("CanRestCreate", "Can REST create");
      _entityColumn.Add("CanRestRetrieve", "Can REST retrieve");
      _entityColumn.Add("CanRestUpdate", "Can REST update");
      _entityColumn.Add("CanRestDelete", "Can REST delete");
      _entityColumn.Add("SupportRetrieveSet", "Support Retrieve set");
      _entityColumn.Add("IsBrowseEntity", "Is popup browser");
      _entityColumn.Add("AvailableSinceRelease", "Available since release");
      _entityColumn.Add("IntroducedByTeam", "Introduced by which team");
      _entityColumn.Add("IntroducedForProject", "Introduced for which project");
      _entityColumn.Add("Remarks", "Additional remarks");
      _entityColumn.Add("EntityProviderName", "Entity provider name");
      _entityColumn.Add("EntitiesProviderName", "Entities provider name");
    }

    /// <summary>
    /// Fills three maps for the per-entity property page. _propertyColumn and
    /// _extendedPropertyColumn form the main table, read from the metadata property and from the
    /// matching Data.Property respectively; _detailPropertyColumn forms the second, attribute
    /// table. Name must be the first key of _propertyColumn and _detailPropertyColumn, because the
    /// renderers turn the first column into a link or an anchor.
    /// </summary>
    private void SetPropertyColumns()
    {
      _propertyColumn.Add("Name", "Name");
      _propertyColumn.Add("Caption", "Caption");
      _propertyColumn.Add("Description", "Description");
      _propertyColumn.Add("Type", "Type");
      _propertyColumn.Add("Mandatory", "Mandatory");

      _detailPropertyColumn.Add("Name", "Name");
      _detailPropertyColumn.Add("SourceName", "Source name");
      _detailPropertyColumn.Add("Type", "Type");
      _detailPropertyColumn.Add("Mandatory", "Mandatory");
      _detailPropertyColumn.Add("Length", "Length");
      _detailPropertyColumn.Add("Scale", "Scale");
      _detailPropertyColumn.Add("DefaultValue", "Default value");
      _detailPropertyColumn.Add("LowerRange", "Lower range");
      _detailPropertyColumn.Add("UpperRange", "Upper range");
      _detailPropertyColumn.Add("AllowedCharacters", "Allowed characters");
      _detailPropertyColumn.Add("AutoIncrement", "Auto increment");
      _detailPropertyColumn.Add("NumericString", "Numeric string");
      _detailPropertyColumn.Add("RightAligned", "Right aligned");
      _detailPropertyColumn.Add("Unsigned", "Unsigned");
      _detailPropertyColumn.Add("UpperCase", "Upper case");
      _detailPropertyColumn.Add("ZeroEqualsNull", "Zero equals null");
      _detailPropertyColumn.Add("ZeroFill", "Zero fill");
      _detailPropertyColumn.Add("SelectionValues", "Selection values");

      _extendedPropertyColumn.Add("NameKnownInRest", "Name (known in REST)");
      _extendedPropertyColumn.Add("AvailableSinceRelease", "Available since release");
      _extendedPropertyColumn.Add("IntroducedByTeam", "Introduced by which team");
      _extendedPropertyColumn.Add("IntroducedForProject", "Introduced for which project");
      _extendedPropertyColumn.Add("Remarks", "Additional remarks");
    }

    /// <summary>
    /// Keys are read by reflection from Data.EntityProvider. GenerateActionProvidersOverviewHtml
    /// reuses this same map for Data.ActionProvider, so every key here must exist on both types.
    /// </summary>
    private void SetEntityProviderColumns()
    {
      _entityProviderColumn.Add("Name", "Name");
      _entityProviderColumn.Add("Description", "Description");
      _entityProviderColumn.Add("AvailableSinceRelease", "Available since release");
      _entityProviderColumn.Add("IntroducedByTeam", "Introduced by which team");
      _entityProviderColumn.Add("IntroducedForProject", "Introduced for which project");
    }

    /// <summary>
    /// Rows of the retrieve-set provider page, read by reflection from Data.EntitiesProvider.
    /// </summary>
    private void SetEntitiesProviderColumns()
    {
      _entitiesProviderColumn.Add("Name", "Name");
      _entitiesProviderColumn.Add("Description", "Description");
      _entitiesProviderColumn.Add("AvailableSinceRelease", "Available since release");
      _entitiesProviderColumn.Add("IntroducedByTeam", "Introduced by which team");
      _entitiesProviderColumn.Add("IntroducedForProject", "Introduced for which project");
    }

    /// <summary>
    /// Action property pages use the first map for the metadata property and the second for the
    /// matching entry in the action's input or output list. The first key is printed as plain text,
    /// not as a link.
    /// </summary>
    private void SetActionPropertyColumns()
    {
      _actionPropertyColumn.Add("Name", "Name");
      _actionPropertyColumn.Add("Description", "Description");
      _actionPropertyColumn.Add("Type", "Type");
      _actionPropertyColumn.Add("Mandatory", "Mandatory");
      _actionPropertyColumn.Add("Length", "Length");
      _actionPropertyColumn.Add("Scale", "Scale");
      _actionPropertyColumn.Add("SelectionValues", "Selection values");

      _actionExtendedPropertyColumn.Add("NameKnownInRest", "Name (known in REST)");
      _actionExtendedPropertyColumn.Add("AvailableSinceRelease", "Available since release");
      _actionExtendedPropertyColumn.Add("IntroducedByTeam", "Introduced by which team");
      _actionExtendedPropertyColumn.Add("IntroducedForProject", "Introduced for which project");
      _actionExtendedPropertyColumn.Add("Remarks", "Additional remarks");
    }

    /// <summary>
    /// Column layout of the action overview. Name, ActionProviderName and Remarks get special
    /// rendering in GenerateActionOverviewPropertiesDetails, so those keys must stay.
    /// </summary>
    private void SetActionColumns()
    {
      _actionColumn.Add("Name", "Name");
      _actionColumn.Add("NameKnownInRest", "Name (known in REST)");
      _actionColumn.Add("CanVerify", "Can verify");
      _actionColumn.Add("CanProcess", "Can process");
      _actionColumn.Add("HasInputProperty", "Has input property");
      _actionColumn.Add("HasOutputProperty", "Has output property");
      _actionColumn.Add("AvailableSinceRelease", "Available since release");
      _actionColumn.Add("IntroducedByTeam", "Introduced by which team");
      _actionColumn.Add("IntroducedForProject", "Introduced for which project");
      _actionColumn.Add("Remarks", "Additional remarks");
      _actionColumn.Add("ActionProviderName", "Action provider name");
    }

    /// <summary>
    /// Shortens a long text by keeping only its tail, so the distinguishing end of a long provider
    /// name stays visible. With length 24 and start 22, a longer name becomes "... " plus its
    /// last 22 characters. Text of length 24 or less comes back unchanged.
    /// </summary>
    private string TrimLeftText(string text, int length, int start)
    {
      // The entities-provider call passes 26 and 24. A 30-character name becomes the
      // four-character prefix plus its last 24 characters, 28 in all, while a 26-character name is
      // kept whole.
      if (text.Length > length)
      {
        text = @"... " + text.Substring(text.Length - start);
      }

      return text;
    }
    
    /// <summary>
    /// Builds the top page with two links, to the entity and action overviews, using absolute paths
    /// under DocumentationDomainPath; the caller writes the returned text to the main file.
    /// </summary>
    private string GenerateServiceHtml()
    {
      mainProgress.Progress("Generating type of services...");

      StringBuilder sb = new StringBuilder();
      sb.AppendLine(@"<html>");
      sb.AppendLine(@"<body>");
      sb.AppendFormat(@"<h1>List of Services for Release {0}</h1>", Helper.ProductRelease);
      sb.Append(@"<ul>");
      sb.AppendLine(string.Format(@"<li><a href=""{0}\{1}.Entity.html"">Entity</a>", Helper.DocumentationDomainPath, _product));
      sb.AppendLine(string.Format(@"<li><a href=""{0}\{1}.Action.html"">Action</a>", Helper.DocumentationDomainPath, _product));
      sb.Append(@"</ul>");
      sb.AppendLine(@"</body>");
      sb.AppendLine(@"</html>");

      return sb.ToString();
    }

    /// <summary>
    /// Writes a standalone remarks page for an entity or action, and writes nothing when remarks
    /// are null or empty. The file name is DocumentationHtmlPath, prefix, filePart, a dot, then the
    /// service. With prefix P, service Order and the default part this gives P.Remarks.Order.html,
    /// the target of the overview link; actions pass .Action.Remarks and get
    /// P.Action.Remarks.Order.html. Any exception while building or writing is caught and dropped,
    /// so the calling overview table is still produced.
    /// </summary>
    private void GenerateServiceRemarks(string service, string remarks, string filePart = ".Remarks")
    {
      StringBuilder sb = new StringBuilder();

      try
      {
        if (!string.IsNullOrEmpty(remarks))
        {
          sb.AppendLine(@"<html>");
          sb.AppendLine(@"<body>");
          sb.AppendLine(string.Format(@"<h1>Additional remarks for {0}</h1>", service));

          // CRLF is listed first so it splits as one break rather than two.
          // StringSplitOptions.None keeps empty lines, which become blank </br> lines.
          string[] lines = remarks.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);

          foreach (string line in lines)
          {
            sb.AppendLine(string.Format(@"{0}</br>", line));
          }

          sb.AppendLine(@"</body>");
          sb.AppendLine(@"</html>");

          string fileName = string.Format(@"{0}{1}{2}.{3}.html", Helper.DocumentationHtmlPath, _product, filePart, service);
          File.WriteAllText(fileName, sb.ToString());
        }
      }
      catch (Exception ex)
      {
      }
    }

    /// <summary>
    /// Same page layout as GenerateServiceRemarks, but keyed by service and property. An entity
    /// property gives P.Remarks.Customer.Code.html; with the action part .Action.input.Remarks it
    /// gives P.Action.input.Remarks.Order.Qty.html. Every caller checks for empty remarks before
    /// calling, because this method writes a page whenever it is called.
    /// </summary>
    private void GeneratePropertyRemarks(string service, string property, string remarks, string filePart = ".Remarks")
    {
      StringBuilder sb = new StringBuilder();

      try
      {
        sb.AppendLine(@"<html>");
        sb.AppendLine(@"<body>");
        sb.AppendLine(string.Format(@"<h1>Additional remarks for {0}.{1}</h1>", service, property));

        string[] lines = remarks.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);

        foreach (string line in lines)
        {
          sb.AppendLine(string.Format(@"{0}</br>", line));
        }

        sb.AppendLine(@"</body>");
        sb.AppendLine(@"</html>");

        string fileName = string.Format(@"{0}{1}{2}.{3}.{4}.html", Helper.DocumentationHtmlPath, _product, filePart, service, property);
        File.WriteAllText(fileName, sb.ToString());
      }
      catch (Exception ex)
      {
      }
    }

    /// <summary>
    /// Writes the single entity overview page: one heading and one table per solution area, with
    /// areas in name order. It shares solutionProgress and detailsProgress with the other
    /// generators, so each run restarts them with its own counts.
    /// </summary>
    private void GenerateEntitiesOverviewHtml()
    {
      mainProgress.Progress("Generating Entities...");

      StringBuilder sb = new StringBuilder();
      sb.AppendLine(@"<html>");
      sb.AppendLine(@"<body>");
      sb.AppendFormat(@"<h1>List of Entities for Release {0}{1}</h1>", Helper.ProductRelease, Environment.NewLine);

      // detailsProgress is restarted inside the per-area method for every area and stopped only
      // once, after the loop.
      solutionProgress.Start(0, Helper.Header.SolutionArea.Count);

      foreach (Data.SolutionArea sa in Helper.Header.SolutionArea.OrderBy(sa => sa.Name))
      {
        solutionProgress.Progress(string.Format("Solution: {0}", sa.Name));
        sb.AppendLine(@"<h2>Solution area</h2>");

        sb.AppendFormat(@"<h3>{0}</h3>{1}", sa.Name, Environment.NewLine);

        GenerateEntitiesOverviewHtml(sb, sa);        
      }

      detailsProgress.Stop();
      solutionProgress.Stop();

      sb.AppendLine(@"</body>");
      sb.AppendLine(@"</html>");

      // Written under the same name that the main page links to:
      // DocumentationDomainPath\P.Entity.html for prefix P.
      string serviceFileName = string.Format(@"{0}\{1}.Entity.html", Helper.DocumentationDomainPath, _product);
      File.WriteAllText(serviceFileName, sb.ToString());
    }

    /// <summary>
    /// Emits one table for an area, sorted by entity name, with a spacer row and a repeated header
    /// each time the first letter changes. For Account, Address and Bank the rows are: spacer A,
    /// header, Account, Address, spacer B, header, Bank. Each entity name must be non-empty,
    /// because its first character is read.
    /// </summary>
    private void GenerateEntitiesOverviewHtml(StringBuilder sb, Data.SolutionArea solutionArea)
    {
      sb.AppendLine(tableConstantStart);
      bool index = false;
      bool header = true;
      // Because header also starts true, the first row gets a header even in the unlikely case
      // that its name starts with the '!' sentinel.
      char prevChar = '!';

      // for sorting
      var list = (from l in solutionArea.EntityList
                  orderby l.Name
                  select l);

      // list is a deferred query, so Count() here and the foreach below each run the sort.
      detailsProgress.Start(0, list.Count());

      foreach (Data.Entity entity in list)
      {
        detailsProgress.Progress(string.Format("Entity: {0}", entity.Name));

        // When index is false the shaded cells are chosen, so the first, third and later odd rows
        // are shaded and the rows between them are plain.
        string bgColor = index ? "<td>" : alternateColorFormat;
        string bgColorCenter = index ? centerAlignedFormat : alternateColorCenterAlignedFormat;

        Type entityType = entity.GetType();

        // starting with other char, we need a spacer
        if (prevChar != entity.Name[0])
        {
          prevChar = entity.Name[0];

          sb.AppendLine(@"<tr>");
          // The spacer spans all entity columns, so it forms one full-width row.
          sb.AppendLine(string.Format(@"<td colspan=""{0}""><i></br>Entity starting with {1}</i></td>", _entityColumn.Count, prevChar));
          sb.AppendLine(@"</tr>");
          header = true;
        }        
        
        // write on the top because we need a header
        if (header)
        {          
          // write header cell with property name          
          sb.AppendLine(@"<tr>");
          foreach (KeyValuePair<string, string> item in _entityColumn)
          {
            sb.AppendFormat(headerTextFormat, item.Value, Environment.NewLine);
          }
          sb.AppendLine(@"</tr>");
        }

        sb.AppendLine(@"<tr>");
        GenerateEntitiesOverviewPropertiesOverviewHtml(entityType, entity, sb, bgColorCenter, bgColor);
        sb.AppendLine(@"</tr>");

        // alternately colored background
        index = !index;
        // Cleared after each row, so the header repeats only after the next spacer sets it again.
        header = false;
      }      
      
      sb.AppendLine(@"</table>");
    }

    /// <summary>
    /// Writes one cell per entry of _entityColumn, reading each value by name through reflection.
    /// Null becomes an empty string, and boolean values choose the centered cell style. Name links
    /// to the entity's property page under html\. The two provider names link to their provider
    /// pages with the full name as tooltip and a shortened label. Remarks both writes a remarks
    /// page and links to it.
    /// </summary>
    private void GenerateEntitiesOverviewPropertiesOverviewHtml(Type entityType, Data.Entity entity, StringBuilder sb, string bgColorCenter, string bgColor)
    {
      // write cell with property values
      foreach (KeyValuePair<string, string> kvp in _entityColumn)
      {
        PropertyInfo pi = entityType.GetProperty(kvp.Key);
        object value = pi.GetValue(entity, null);
        if (value == null) value = "";

        if (value is bool) sb.AppendLine(bgColorCenter);
        else sb.AppendLine(bgColor);

        switch (pi.Name)
        {
          case "Name":            
            // The target matches the per-entity page that GeneratePropertiesDetailsOverviewHtml
            // writes, P.Entity.Customer.html for entity Customer.
            sb.AppendLine(string.Format(@"<a href=""html\{0}.Entity.{1}.html"">{2}</a>", _product, entity.Name, value.ToString()));

            break;
          case "EntityProviderName":
            // Once the name exceeds 24 characters, the label keeps only its last 22 after '... '.
            // The href and title use the full name, so the link still reaches
            // P.EntityProvider.<name>.html.
            sb.AppendLine(string.Format(@"<a href=""html\{0}.EntityProvider.{1}.html"" title=""{1}"">{2}</a>", _product, value.ToString(), TrimLeftText(value.ToString(), 24, 22)));
            break;
          case "EntitiesProviderName":
            sb.AppendLine(string.Format(@"<a href=""html\{0}.EntitiesProvider.{1}.html"" title=""{1}"">{2}</a>", _product, value.ToString(), TrimLeftText(value.ToString(), 26, 24)));
            break;
          case "Remarks":

            // additional remarks
            string content = (string)value;
            GenerateServiceRemarks(entity.Name, content);
            // A 25-character remark shows its first 20 characters plus '...'. The tooltip carries
            // the full text, HTML-encoded so quotes and angle brackets stay inside the title
            // attribute.
            if (content.Length > 20) value = content.Substring(0, 20) + @"...";
            sb.AppendLine(string.Format(@"<a href=""html\{0}.Remarks.{1}.html"" title=""{2}"">{3}</a>", _product, entity.Name, System.Net.WebUtility.HtmlEncode(content), value.ToString()));
            break;
          default:
            // False booleans leave the cell empty; only true draws the check image. The image path
            // is relative to the domain folder, where this overview lives.
            if (value is bool)
            {
              if ((bool)(value))
              {
                sb.AppendLine(@"<img src=""image\check.png""/>");
              }
            }
            else
            {
              sb.AppendLine(value.ToString());
            }

            break;
        }

        sb.AppendLine(@"</td>");
      }     
    }

    /// <summary>
    /// Writes the _propertyColumn cells of one metadata property row on the entity property page.
    /// The first column, Name, becomes an in-page link to #Name, which is the anchor
    /// GeneratePropertiesDetailOverviewPropertyAttributes writes for the same property in the
    /// detail table further down. The image path climbs one folder because this page sits under the
    /// html folder.
    /// </summary>
    private void GeneratePropertiesDetailsOverviewPropertyDetails(MetadataProperty p, Type propType, StringBuilder sb, string bgColorCenter, string bgColor)
    {
      bool label = true;

      foreach (KeyValuePair<string, string> kvp in _propertyColumn)
      {
        PropertyInfo pi = propType.GetProperty(kvp.Key);
        object value = pi.GetValue(p, null);
        if (value == null) value = "";

        if (value is bool) sb.AppendLine(bgColorCenter);
        else sb.AppendLine(bgColor);

        if (label)
        {
          sb.AppendLine(string.Format(@"<a href=""#{0}"">{0}</a>", value.ToString()));
          label = false;
        }
        else if (value is bool)
        {
          if ((bool)(value))
          {
            sb.AppendLine(@"<img src=""..\image\check.png""/>");
          }
        }
        else
        {
          sb.AppendLine(value.ToString());
        }        

        sb.AppendLine(@"</td>");
      }
    }

    /// <summary>
    /// Appends the _extendedPropertyColumn cells for one property, read from the entry of
    /// entity.PropertyList with the same name (the first one if names repeat). Remarks get their
    /// own page and a shortened link only when non-empty; otherwise that cell stays blank.
    /// </summary>
    private void GeneratePropertiesDetailOverviewPropertyExtendedDetails(StringBuilder sb, string propertyName, Data.Entity entity, string bgColorCenter, string bgColor)
    {
      Type extPropType = typeof(Data.Property);
      Data.Property extProp = entity.PropertyList.FirstOrDefault(pl => pl.Name == propertyName);

      foreach (KeyValuePair<string, string> kvp in _extendedPropertyColumn)
      {
        PropertyInfo piExt = extPropType.GetProperty(kvp.Key);
        object valueExt = piExt.GetValue(extProp, null);
        if (valueExt == null) valueExt = "";

        if (valueExt is bool) sb.AppendLine(bgColorCenter);
        else sb.AppendLine(bgColor);

        if (kvp.Key == "Remarks")
        {
          // additional remarks
          string content = (string)valueExt;
          if (!string.IsNullOrEmpty(content))
          {
            GeneratePropertyRemarks(entity.Name, propertyName, content, ".Remarks");
            if (content.Length > 20) valueExt = content.Substring(0, 20) + @"...";
            // The link has no html\ prefix because the property page and its remarks page share
            // the html folder, for example P.Remarks.Customer.Code.html.
            sb.AppendLine(string.Format(@"<a href=""{0}.Remarks.{1}.{2}.html"" title=""{3}"">{4}</a>", _product, entity.Name, propertyName, System.Net.WebUtility.HtmlEncode(content), valueExt.ToString()));
          }
        }
        else if (valueExt is bool)
        {
          if ((bool)(valueExt))
          {
            sb.AppendLine(@"<img src=""..\image\check.png""/>");
          }
        }
        else
        {
          sb.AppendLine(valueExt.ToString());
        }

        sb.AppendLine(@"</td>");
      }
    }

    /// <summary>
    /// Writes the _detailPropertyColumn cells into the second table. The first column writes a
    /// named anchor holding the property name, the target of the links in the main table above. A
    /// SelectionValues value that holds text is turned into a nested one-column table.
    /// </summary>
    private void GeneratePropertiesDetailOverviewPropertyAttributes(StringBuilder sb, MetadataProperty p, Type propType, string bgColorCenter, string bgColor)
    {
      bool label = true;

      foreach (KeyValuePair<string, string> kvp in _detailPropertyColumn)
      {
        PropertyInfo pi = propType.GetProperty(kvp.Key);
        object value = pi.GetValue(p, null);
        if (value == null) value = "";

        if (value is bool) sb.AppendLine(bgColorCenter);
        else sb.AppendLine(bgColor);

        if (kvp.Key == "SelectionValues" && !string.IsNullOrWhiteSpace((string)value))
        {
          // Splits on ';' without removing empty parts: 'Open;Closed' gives two rows, while a
          // trailing ';' adds an empty third row.
          string[] array = ((string)value).Split(';');
          value = tableConstantStart;

          foreach (string aString in array)
          {            
            value = (string)value + string.Format(@"<tr><td>{0}</td></tr>", aString);
          }

          value = (string)value + "</table>";
        }

        if (label)
        {
          // The anchor name equals the text used after # in
          // GeneratePropertiesDetailsOverviewPropertyDetails, which ties each main-table row to
          // its attribute row.
          sb.AppendLine(string.Format(@"<a name={0}>{0}</a>", value.ToString()));
          label = false;
        }
        else if (value is bool)
        {
          if ((bool)(value))
          {
            sb.AppendLine(@"<img src=""..\image\check.png""/>");
          }
        }
        else
        {
          sb.AppendLine(value.ToString());
        }

        sb.AppendLine(@"</td>");
      }
    }

    /// <summary>
    /// Builds two parallel tables from the interface properties sorted by name. sb gets the main
    /// table (basic plus extended columns) and sb2 the attribute table, which the caller appends
    /// after sb. Both get the same spacer and header rows and the same shading for each property,
    /// so row k of one table matches row k of the other.
    /// </summary>
    private void GeneratePropertiesDetailsOverviewEntity(StringBuilder sb, StringBuilder sb2, MetadataEntity metadata, Data.Entity entity)
    {
      sb.AppendLine(tableConstantStart);

      // extra HTML part for the property details
      sb2.AppendLine(@"</br><b>Detail information of properties</b>");
      sb2.AppendLine(tableConstantStart);

      bool index = false;
      bool header = true;
      
      // for sorting
      var list = (from mp in metadata.Interface.Properties
                  orderby mp.Name
                  select mp);

      // starting with other char, we need a spacer
      char prevChar = '!';

      // do we need some kind of separator
      bool isLongList = (metadata.Interface.Properties.Count > 11);

      foreach (MetadataProperty p in list)
      {
        if (isLongList && prevChar != p.Name[0])
        {
          prevChar = p.Name[0];

          sb.AppendLine(@"<tr>");
          sb.AppendLine(string.Format(@"<td colspan=""{0}""><i></br>Property starting with {1}<i></td>", _propertyColumn.Count, prevChar));
          sb.AppendLine(@"</tr>");
          sb2.AppendLine(@"<tr>");
          sb2.AppendLine(string.Format(@"<td colspan=""{0}""><i></br>Property starting with {1}<i></td>", _propertyColumn.Count, prevChar));
          sb2.AppendLine(@"</tr>");

          header = true;
        }

        // write on the top because we need a header
        if (header)
        {          
          // write header cell with property name          
          sb.AppendLine(@"<tr>");
          sb2.AppendLine(@"<tr>");

          // The main header lists the basic columns and then the extended ones, the same order in
          // which the row cells are written below.
          foreach (KeyValuePair<string, string> item in _propertyColumn)
          {
            sb.AppendFormat(headerTextFormat, item.Value, Environment.NewLine);
          }

          foreach (KeyValuePair<string, string> item in _extendedPropertyColumn)
          {
            sb.AppendFormat(headerTextFormat, item.Value, Environment.NewLine);
          }

          foreach (KeyValuePair<string, string> item in _detailPropertyColumn)
          {
            sb2.AppendFormat(headerTextFormat, item.Value, Environment.NewLine);
          }

          sb.AppendLine(@"</tr>");
          sb2.AppendLine(@"</tr>");
        }

        header = false;

        string bgColor = index ? "<td>" : alternateColorFormat;
        string bgColorCenter = index ? centerAlignedFormat : alternateColorCenterAlignedFormat;

        sb.AppendLine(@"<tr>");
        sb2.AppendLine(@"<tr>");

        // Reflection uses the runtime type of the metadata property, so keys may name properties
        // declared on a derived type.
        Type propType = p.GetType();
        GeneratePropertiesDetailsOverviewPropertyDetails(p, propType, sb, bgColorCenter, bgColor);

        GeneratePropertiesDetailOverviewPropertyExtendedDetails(sb, p.Name, entity, bgColorCenter, bgColor);
        GeneratePropertiesDetailOverviewPropertyAttributes(sb2, p, propType, bgColorCenter, bgColor);

        sb.AppendLine(@"</tr>");
        sb2.AppendLine(@"</tr>");

        // alternately colored background
        index = !index;
      }

      sb.AppendLine(@"</table>");
      sb2.AppendLine(@"</table>");
    }

    /// <summary>
    /// Lists the properties that the entity's own PropertyList still describes but the current
    /// metadata interface no longer has, matched by name. When there are none, it writes a sentence
    /// and returns before any table is opened. Each listed property is found again by
    /// GeneratePropertiesDetailOverviewPropertyExtendedDetails, since it came from that same
    /// PropertyList.
    /// </summary>
    private void GenerateObsoletePropertiesDetailsOverviewEntity(StringBuilder sb, MetadataEntity metadata, Data.Entity entity)
    {
      sb.AppendLine(@"</br><b>List of obsolete properties</b>");
      var list = (from pl in entity.PropertyList
                  where !metadata.Interface.Properties.Select(p => p.Name).Contains(pl.Name)
                  orderby pl.Name
                  select pl);

      if (list.Count() == 0)
      {
        sb.AppendLine(@"<br>There is no obsolete property");
        return;
      }

      sb.AppendLine(tableConstantStart);
      bool index = false;

      sb.AppendLine(@"<tr>");
      sb.AppendFormat(headerTextFormat, @"Name", Environment.NewLine);

      foreach (KeyValuePair<string, string> kvp in _extendedPropertyColumn)
      {
        sb.AppendFormat(headerTextFormat, kvp.Value, Environment.NewLine);
      }

      sb.AppendLine(@"</tr>");

      foreach (Data.Property p in list)
      {
        string bgColor = index ? "<td>" : alternateColorFormat;
        string bgColorCenter = index ? centerAlignedFormat : alternateColorCenterAlignedFormat;

        sb.AppendLine(@"<tr>");
        sb.Append(bgColor).Append(p.Name).Append(@"</td>");

        GeneratePropertiesDetailOverviewPropertyExtendedDetails(sb, p.Name, entity, bgColorCenter, bgColor);

        sb.AppendLine(@"</tr>");

        // alternately colored background
        index = !index;
      }

      sb.AppendLine(@"</table>");
    }

    /// <summary>
    /// Two-row table at the top of the page showing the entity name and the key property reported
    /// by the metadata, written before the property tables.
    /// </summary>
    private void GeneratePropertyKey(StringBuilder sb, Data.Entity entity, MetadataEntity metadata)
    {
      sb.AppendLine(tableConstantStart);
      sb.AppendLine(@"<tr>");
      sb.AppendFormat(headerTextFormat, @"Entity", Environment.NewLine);
      sb.AppendFormat(headerTextFormat, entity.Name, Environment.NewLine);
      sb.AppendLine(@"</tr>");
      sb.AppendLine(@"<tr>");
      sb.AppendFormat(headerTextFormat, @"Key property", Environment.NewLine);
      sb.AppendLine(string.Format(@"<td>{0}</td>", metadata.Interface.KeyProperty));
      sb.AppendLine(@"</tr>");
      sb.AppendLine(@"</table></br>");
    }

    /// <summary>
    /// Writes one page per entity, P.Entity.&lt;name&gt;.html in the html folder. The page body is
    /// the key table, the main property table, the attribute table taken from sb2, and then the
    /// obsolete list, in that order. The metadata for each entity is fetched by name from one
    /// shared Metadata instance.
    /// </summary>
    private void GeneratePropertiesDetailsOverviewHtml()
    {
      mainProgress.Progress("Generating entity's properties...");

      StringBuilder sbError = new StringBuilder();
      Metadata metadata = new Metadata();

      // per solution
      solutionProgress.Start(0, Helper.Header.SolutionArea.Count);

      foreach (Data.SolutionArea solutionArea in Helper.Header.SolutionArea)
      {
        solutionProgress.Progress(string.Format("Solution: {0}", solutionArea.Name));

        // per entity of a solution
        detailsProgress.Start(0, solutionArea.EntityList.Count);

        foreach (Data.Entity entity in solutionArea.EntityList)
        {
          detailsProgress.Progress(string.Format("Entity: {0}", entity.Name));

          try
          {
            // per entity
            StringBuilder sb = new StringBuilder();
            StringBuilder sb2 = new StringBuilder();

            sb.AppendLine(@"<html>");
            sb.AppendLine(@"<body>");
            sb.AppendLine(@"<h1>List of properties</h1>");

            MetadataEntity mentity = metadata.Retrieve(entity.Name);

            GeneratePropertyKey(sb, entity, mentity);
            GeneratePropertiesDetailsOverviewEntity(sb, sb2, mentity, entity);

            // add after the previous table (from sb2)
            sb.Append(sb2.ToString());

            GenerateObsoletePropertiesDetailsOverviewEntity(sb, mentity, entity);

            sb.AppendLine(@"</body>");
            sb.AppendLine(@"</html>");

            string serviceFileName = string.Format(@"{0}{1}.Entity.{2}.html", Helper.DocumentationHtmlPath, _product, entity.Name);
            File.WriteAllText(serviceFileName, sb.ToString());
          }
          catch (Exception ex)
          {
            sbError.AppendLine(string.Format("{0}:{1}", solutionArea.Name, entity.Name));

            if (ex.InnerException != null)
            {
              sbError.AppendLine(string.Format(" - {0}", ex.InnerException.Message));
            }
          }
        }
      }

      // One warning box reports all failures at once instead of one per entity.
      if (sbError.Length > 0)
      {
        MessageBox.Show(sbError.ToString(), this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
      }
    }

    /// <summary>
    /// One page per entity provider: a vertical table with one row per column, a caption cell
    /// followed by a value cell. A null value formats as an empty cell. The file name uses the
    /// provider name, so the entity overview link P.EntityProvider.&lt;name&gt;.html finds it; two
    /// providers with the same name would write the same file.
    /// </summary>
    private void GenerateEntityProvidersOverviewHtml()
    {
      mainProgress.Progress("Generating entity providers...");

      Type providerType = typeof(Data.EntityProvider);

      // for sorting
      var list = (from e in Helper.Header.EntityProvider
                  orderby e.Name
                  select e);

      // per entity provider
      foreach (Data.EntityProvider entityProvider in list)
      {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(@"<html>");
        sb.AppendLine(@"<body>");
        sb.AppendLine(@"<h1>Entity provider details</h1>");

        sb.AppendLine(tableConstantStart);

        foreach (KeyValuePair<string, string> kvp in _entityProviderColumn)
        {
          sb.AppendLine(@"<tr>");

          // write header cell with property name
          sb.AppendFormat(headerTextFormat, kvp.Value, Environment.NewLine);

          // write cell with property value
          PropertyInfo pi = providerType.GetProperty(kvp.Key);
          object value = pi.GetValue(entityProvider, null);
          sb.AppendLine(string.Format(@"<td>{0}</td>", value));

          sb.AppendLine(@"</tr>");
        }

        sb.AppendLine(@"</table>");
        sb.AppendLine(@"</body>");
        sb.AppendLine(@"</html>");

        string serviceFileName = string.Format(@"{0}{1}.EntityProvider.{2}.html", Helper.DocumentationHtmlPath, _product, entityProvider.Name);
        File.WriteAllText(serviceFileName, sb.ToString());
      }
    }

    /// <summary>
    /// Same layout as the entity provider pages, using _entitiesProviderColumn and
    /// Data.EntitiesProvider. The file name matches the EntitiesProviderName link in the entity
    /// overview.
    /// </summary>
    private void GenerateEntitiesProvidersOverviewHtml()
    {
      mainProgress.Progress("Generating entities providers...");

      Type providerType = typeof(Data.EntitiesProvider);

      // for sorting
      var list = (from e in Helper.Header.EntitiesProvider
                  orderby e.Name
                  select e);

      // per entity provider
      foreach (Data.EntitiesProvider entitiesProvider in list)
      {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(@"<html>");
        sb.AppendLine(@"<body>");
        sb.AppendLine(@"<h1>Retrieve Set provider details</h1>");

        sb.AppendLine(tableConstantStart);

        foreach (KeyValuePair<string, string> kvp in _entitiesProviderColumn)
        {
          sb.AppendLine(@"<tr>");

          // write header cell with property name
          sb.AppendFormat(headerTextFormat, kvp.Value, Environment.NewLine);

          // write cell with property value
          PropertyInfo pi = providerType.GetProperty(kvp.Key);
          object value = pi.GetValue(entitiesProvider, null);
          sb.AppendLine(string.Format(@"<td>{0}</td>", value));

          sb.AppendLine(@"</tr>");
        }

        sb.AppendLine(@"</table>");
        sb.AppendLine(@"</body>");
        sb.AppendLine(@"</html>");

        string serviceFileName = string.Format(@"{0}{1}.EntitiesProvider.{2}.html", Helper.DocumentationHtmlPath, _product, entitiesProvider.Name);
        File.WriteAllText(serviceFileName, sb.ToString());
      }
    }
    
    /// <summary>
    /// Action counterpart of GenerateEntitiesOverviewHtml: one heading and one table per solution
    /// area in name order, written to DocumentationDomainPath\P.Action.html, the target of the main
    /// page's Action link.
    /// </summary>
    private void GenerateActionsOverviewHtml()
    {
      mainProgress.Progress("Generating Action...");

      StringBuilder sb = new StringBuilder();
      sb.AppendLine(@"<html>");
      sb.AppendLine(@"<body>");
      sb.AppendFormat(@"<h1>List of Actions for Release {0}{1}</h1>", Helper.ProductRelease, Environment.NewLine);

      // per solution
      solutionProgress.Start(0, Helper.Header.SolutionArea.Count);

      foreach (Data.SolutionArea sa in Helper.Header.SolutionArea.OrderBy(sa => sa.Name))
      {
        solutionProgress.Progress(string.Format("Solution: {0}", sa.Name));
        sb.AppendLine(@"<h2>Solution area</h2>");

        sb.AppendFormat(@"<h3>{0}</h3>{1}", sa.Name, Environment.NewLine);

        GenerateActionOverviewHtml(sb, sa);
      }

      sb.AppendLine(@"</body>");
      sb.AppendLine(@"</html>");
      File.WriteAllText(string.Format(@"{0}\{1}.Action.html", Helper.DocumentationDomainPath, _product), sb.ToString());

      detailsProgress.Stop();
      solutionProgress.Stop();
    }

    /// <summary>
    /// Areas with a null ActionList get a message instead of rows, and detailsProgress is not
    /// restarted for them. Otherwise the same letter-spacer and header logic as the entity table
    /// applies, with _actionColumn.Count as the spacer width.
    /// </summary>
    private void GenerateActionOverviewHtml(StringBuilder sb, Data.SolutionArea solutionArea)
    {
      sb.AppendLine(tableConstantStart);
      if (solutionArea.ActionList == null)
      {
        sb.AppendFormat(@"<p>There is no action defined for this solution area.</p>");
      }
      else
      {
        bool index = false;
        bool header = true;
        char prevChar = '!';

        // for sorting
        var list = (from l in solutionArea.ActionList
                    orderby l.Name
                    select l);

        detailsProgress.Start(0, list.Count());

        foreach (Data.Action action in list)
        {
          detailsProgress.Progress(string.Format("Action: {0}", action.Name));

          string bgColor = index ? "<td>" : alternateColorFormat;
          string bgColorCenter = index ? centerAlignedFormat : alternateColorCenterAlignedFormat;

          Type actionType = action.GetType();

          // starting with other char, we need a spacer
          if (prevChar != action.Name[0])
          {
            prevChar = action.Name[0];

            sb.AppendLine(@"<tr>");
            sb.AppendLine(string.Format(@"<td colspan=""{0}""><i></br>Action starting with {1}</i></td>", _actionColumn.Count, prevChar));
            sb.AppendLine(@"</tr>");
            header = true;
          }       
          
          // write on the top because we need a header
          if (header)
          {
            sb.AppendLine(@"<tr>");
            foreach (KeyValuePair<string, string> item in _actionColumn)
            {
              sb.AppendFormat(headerTextFormat, item.Value, Environment.NewLine);
            }
            sb.AppendLine(@"</tr>");
          }

          sb.AppendLine(@"<tr>");
          GenerateActionOverviewPropertiesDetails(actionType, action, sb, bgColorCenter, bgColor);
          sb.AppendLine(@"</tr>");

          // alternately colored background
          index = !index;
          header = false;
        }
      }

      sb.AppendLine(@"</table>");
    }

    /// <summary>
    /// Writes one action row. Name links to the action's property page, and the provider name links
    /// to P.ActionProvider.&lt;name&gt;.html with a tail-trimmed label. Remarks link to a page
    /// written with the .Action.Remarks part, so an action's remarks file never shares a name with
    /// the remarks file of an entity of the same name.
    /// </summary>
    private void GenerateActionOverviewPropertiesDetails(Type actionType, Data.Action action, StringBuilder sb, string bgColorCenter, string bgColor)
    {
      foreach (KeyValuePair<string, string> kvp in _actionColumn)
      {
        PropertyInfo pi = actionType.GetProperty(kvp.Key);
        object value = pi.GetValue(action, null);
        if (value == null) value = "";

        if (value is bool) sb.AppendLine(bgColorCenter);
        else sb.AppendLine(bgColor);

        switch (pi.Name)
        {
          case "Name":
            // Links to P.Action.<name>.html, the page that GenerateActionPropertiesOverviewHtml
            // writes into the html folder.
            sb.AppendLine(string.Format(@"<a href=""html\{0}.Action.{1}.html"">{2}</a>", _product, action.Name, value.ToString()));

            break;
          case "ActionProviderName":
            sb.AppendLine(string.Format(@"<a href=""html\{0}.ActionProvider.{1}.html"" title=""{1}"">{2}</a>", _product, value.ToString(), TrimLeftText(value.ToString(), 24, 22)));
            break;
          case "Remarks":

            // additional remarks
            string content = (string)value;
            GenerateServiceRemarks(action.Name, content, ".Action.Remarks");
            if (content.Length > 20) value = content.Substring(0, 20) + @"...";
            sb.AppendLine(string.Format(@"<a href=""html\{0}.Action.Remarks.{1}.html"" title=""{2}"">{3}</a>", _product, action.Name, System.Net.WebUtility.HtmlEncode(content), value.ToString()));
            break;
          default:
            if (value is bool)
            {
              if ((bool)(value))
              {
                sb.AppendLine(@"<img src=""image\check.png""/>");
              }
            }
            else
            {
              sb.AppendLine(value.ToString());
            }

            break;
        }

        sb.AppendLine(@"</td>");
      }
    }
       
    /// <summary>
    /// Renders one direction of an action's properties. isInput picks the input or output metadata
    /// and the direction word used in headings and file names. The header is written once, before
    /// the first row, without letter spacers. With no metadata properties, the message is followed
    /// by a table with no rows.
    /// </summary>
    private void GenerateActionPropertiesOverviewHtml(StringBuilder sb, bool isInput, Exact.Services.MetaModel.Action.Metadata meta, Data.Action action)
    {
      Exact.Services.MetaModel.Action.Data.MetadataAction metadata = null;
      string direction = string.Empty;

      if (isInput)
      {
        metadata = meta.RetrieveInputMetadata(action.Name);
        direction = "input";
      }
      else
      {
        metadata = meta.RetrieveOutputMetadata(action.Name);
        direction = "output";
      }

      sb.AppendFormat(@"<h2>List of {0} property</h2>{1}", direction, Environment.NewLine);
      if (metadata.Properties.Count == 0)
      {
        sb.AppendFormat(@"<p>There is no {0} property defined for {1} action</p>{2}", direction, action.Name, Environment.NewLine);
      }
      sb.AppendLine(tableConstantStart);

      bool index = false;
      bool header = true;

      // for sorting
      var list = (from mp in metadata.Properties
                  orderby mp.Name
                  select mp);

      foreach (Exact.Services.MetaModel.Action.Data.MetadataProperty p in list)
      {
        // write on the top because we need a header
        if (header)
        {
          sb.AppendLine(@"<tr>");

          // write header cell with property name          
          foreach (KeyValuePair<string, string> item in _actionPropertyColumn)
          {
            sb.AppendFormat(headerTextFormat, item.Value, Environment.NewLine);
          }

          foreach (KeyValuePair<string, string> item in _actionExtendedPropertyColumn)
          {
            sb.AppendFormat(headerTextFormat, item.Value, Environment.NewLine);
          }

          sb.AppendLine(@"</tr>");
        }

        string bgColor = index ? "<td>" : alternateColorFormat;
        string bgColorCenter = index ? centerAlignedFormat : alternateColorCenterAlignedFormat;

        // not needed anymore, because it has been written to header
        header = false;

        sb.AppendLine(@"<tr>");
        bool label = true;
        Type propType = p.GetType();
        foreach (KeyValuePair<string, string> kvp in _actionPropertyColumn)
        {
          PropertyInfo pi = propType.GetProperty(kvp.Key);
          object value = pi.GetValue(p, null);
          if (value == null) value = "";

          if (value is bool) sb.AppendLine(bgColorCenter);
          else sb.AppendLine(bgColor);

          // The first column, Name, is plain text here, because action pages have no attribute
          // table to anchor into.
          if (label)
          {
            sb.AppendLine(value.ToString());
            label = false;
          }
          else if (value is bool)
          {
            if ((bool)(value))
            {
              sb.AppendLine(@"<img src=""..\image\check.png""/>");
            }
          }
          else
          {
            sb.AppendLine(value.ToString());
          }

          sb.AppendLine(@"</td>");
        }

        // Extended values come from the entry with the same name in the action's own input or
        // output list, so the direction chosen above decides which list is searched.
        Type extPropType = typeof(Data.Property);

        Data.Property extProp = null;
        if (isInput)
        {
          extProp = action.InputPropertyList.FirstOrDefault(pl => pl.Name == p.Name);
        }
        else
        {
          extProp = action.OutputPropertyList.FirstOrDefault(pl => pl.Name == p.Name);
        }

        foreach (KeyValuePair<string, string> kvp in _actionExtendedPropertyColumn)
        {
          PropertyInfo piExt = extPropType.GetProperty(kvp.Key);
          object valueExt = piExt.GetValue(extProp, null);
          if (valueExt == null) valueExt = "";

          if (valueExt is bool) sb.AppendLine(bgColorCenter);
          else sb.AppendLine(bgColor);

          if (kvp.Key == "Remarks")
          {
            // additional remarks
            string content = (string)valueExt;
            if (!string.IsNullOrEmpty(content))
            {
              // The file part .Action.input.Remarks or .Action.output.Remarks keeps the two
              // directions apart, giving for example P.Action.input.Remarks.Order.Qty.html, which
              // the link below names relative to the html folder.
              GeneratePropertyRemarks(action.Name, p.Name, content, string.Format(@".Action.{0}.Remarks", direction));
              if (content.Length > 20) valueExt = content.Substring(0, 20) + @"...";
              sb.AppendLine(string.Format(@"<a href=""{0}.Action.{1}.Remarks.{2}.{3}.html"" title=""{4}"">{5}</a>", _product, direction, action.Name, p.Name, System.Net.WebUtility.HtmlEncode(content), valueExt.ToString()));
            }
          }
          else if (valueExt is bool)
          {
            if ((bool)(valueExt))
            {
              sb.AppendLine(@"<img src=""..\image\check.png""/>");
            }
          }
          else
          {
            sb.AppendLine(valueExt.ToString());
          }

          sb.AppendLine(@"</td>");
        }

        sb.AppendLine(@"</tr>");

        // alternately colored background
        index = !index;
      }

      sb.AppendLine(@"</table>");
    }

    /// <summary>
    /// Lists the entries of the action's input or output list whose names are missing from the
    /// matching metadata, the action counterpart of
    /// GenerateObsoletePropertiesDetailsOverviewEntity. Unlike that method, it does not return when
    /// nothing is found: the message is followed by a table with no rows. Each row starts with the
    /// plain name, followed by the extended columns.
    /// </summary>
    private void GenerateObsoleteActionPropertiesOverviewHtml(StringBuilder sb, bool isInput, Exact.Services.MetaModel.Action.Metadata meta, Data.Action action)
    {
      Exact.Services.MetaModel.Action.Data.MetadataAction metadata = null;
      string direction = string.Empty;
      Data.PropertyList properties = null;

      if (isInput)
      {
        metadata = meta.RetrieveInputMetadata(action.Name);
        direction = "input";
        properties = action.InputPropertyList;
      }
      else
      {
        metadata = meta.RetrieveOutputMetadata(action.Name);
        direction = "output";
        properties = action.OutputPropertyList;
      }

      sb.AppendFormat(@"<h2>List of obsolete {0} property</h2>{1}", direction, Environment.NewLine);

      var list = (from pl in properties
                  where !metadata.Properties.Select(p => p.Name).Contains(pl.Name)
                  orderby pl.Name
                  select pl);
      if (list.Count() == 0)
      {
        sb.AppendFormat(@"<p>There is no obsolete {0} property for {1} action</p>{2}", direction, action.Name, Environment.NewLine);
      }
      sb.AppendLine(tableConstantStart);

      bool index = false;
      bool header = true;

      foreach (Data.Property p in list)
      {
        // write on the top because we need a header
        if (header)
        {
          sb.AppendLine(@"<tr>");

          // write header cell with property name          
          sb.AppendFormat(headerTextFormat, @"Name", Environment.NewLine);

          foreach (KeyValuePair<string, string> item in _actionExtendedPropertyColumn)
          {
            sb.AppendFormat(headerTextFormat, item.Value, Environment.NewLine);
          }

          sb.AppendLine(@"</tr>");
        }

        string bgColor = index ? "<td>" : alternateColorFormat;
        string bgColorCenter = index ? centerAlignedFormat : alternateColorCenterAlignedFormat;

        // not needed anymore, because it has been written to header
        header = false;

        sb.AppendLine(@"<tr>");        
        sb.AppendLine(bgColor).Append(p.Name).AppendLine(@"</td>");
        Type extPropType = typeof(Data.Property);

        // Looked up in the same list the row came from, so an entry is always found; with repeated
        // names it is the first one.
        Data.Property extProp = properties.FirstOrDefault(pl => pl.Name == p.Name);

        foreach (KeyValuePair<string, string> kvp in _actionExtendedPropertyColumn)
        {
          PropertyInfo piExt = extPropType.GetProperty(kvp.Key);
          object valueExt = piExt.GetValue(extProp, null);
          if (valueExt == null) valueExt = "";

          if (valueExt is bool) sb.AppendLine(bgColorCenter);
          else sb.AppendLine(bgColor);

          if (kvp.Key == "Remarks")
          {
            // additional remarks
            string content = (string)valueExt;
            if (!string.IsNullOrEmpty(content))
            {
              GeneratePropertyRemarks(action.Name, p.Name, content, string.Format(@".Action.{0}.Remarks", direction));
              if (content.Length > 20) valueExt = content.Substring(0, 20) + @"...";
              sb.AppendLine(string.Format(@"<a href=""{0}.Action.{1}.Remarks.{2}.{3}.html"" title=""{4}"">{5}</a>", _product, direction, action.Name, p.Name, System.Net.WebUtility.HtmlEncode(content), valueExt.ToString()));
            }
          }
          else if (valueExt is bool)
          {
            if ((bool)(valueExt))
            {
              sb.AppendLine(@"<img src=""..\image\check.png""/>");
            }
          }
          else
          {
            sb.AppendLine(valueExt.ToString());
          }

          sb.AppendLine(@"</td>");
        }

        sb.AppendLine(@"</tr>");

        // alternately colored background
        index = !index;
      }

      sb.AppendLine(@"</table>");
    }

    /// <summary>
    /// Writes one page per action, P.Action.&lt;name&gt;.html in the html folder, with input,
    /// output, obsolete input and obsolete output sections in that order. Areas with a null
    /// ActionList are skipped. Each direction's metadata is fetched twice: once for the current
    /// list and once for the obsolete list.
    /// </summary>
    private void GenerateActionPropertiesOverviewHtml()
    {
      mainProgress.Progress("Generating  Action's properties...");

      StringBuilder sbError = new StringBuilder();
      Exact.Services.MetaModel.Action.Metadata metadata = new Exact.Services.MetaModel.Action.Metadata();

      // per solution
      foreach (Data.SolutionArea solutionArea in Helper.Header.SolutionArea)
      {
        if (solutionArea.ActionList != null)
        {
          // per action of a solution          
          foreach (Data.Action action in solutionArea.ActionList)
          {
            try
            {
              StringBuilder sb = new StringBuilder();

              sb.AppendLine(@"<html>");
              sb.AppendLine(@"<body>");
              sb.AppendLine(@"<h1>List of properties</h1>");

              GenerateActionPropertiesOverviewHtml(sb, true, metadata, action);
              GenerateActionPropertiesOverviewHtml(sb, false, metadata, action);
              GenerateObsoleteActionPropertiesOverviewHtml(sb, true, metadata, action);
              GenerateObsoleteActionPropertiesOverviewHtml(sb, false, metadata, action);

              sb.AppendLine(@"</body>");
              sb.AppendLine(@"</html>");

              string serviceFileName = string.Format(@"{0}{1}.Action.{2}.html", Helper.DocumentationHtmlPath, _product, action.Name);
              File.WriteAllText(serviceFileName, sb.ToString());
            }
            catch (Exception ex)
            {
              // Unlike the entity pass, this message also includes the outer exception text in
              // parentheses, followed by any inner message on its own line.
              sbError.AppendLine(string.Format("{0}:{1} ({2})", solutionArea.Name, action.Name, ex.Message));

              if (ex.InnerException != null)
              {
                sbError.AppendLine(string.Format(" - {0}", ex.InnerException.Message));
              }
            }
          }
        }
      }

      if (sbError.Length > 0)
      {
        MessageBox.Show(sbError.ToString(), this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
      }
    }
    
    /// <summary>
    /// One page per action provider, in the same vertical layout as the entity provider pages. It
    /// reuses _entityProviderColumn, so each of its keys must also be a property of
    /// Data.ActionProvider. A null provider list skips the writing, after this step's progress tick
    /// has already been counted.
    /// </summary>
    private void GenerateActionProvidersOverviewHtml()
    {
      mainProgress.Progress("Generating Actions...");

      Type providerType = typeof(Data.ActionProvider);
      if (Helper.Header.ActionProvider != null)
      {
        // for sorting
        var list = (from e in Helper.Header.ActionProvider
                    orderby e.Name
                    select e);

        // per entity provider
        foreach (Data.ActionProvider actionProvider in list)
        {
          StringBuilder sb = new StringBuilder();
          sb.AppendLine(@"<html>");
          sb.AppendLine(@"<body>");
          sb.AppendLine(@"<h1>Action provider details</h1>");

          sb.AppendLine(tableConstantStart);

          foreach (KeyValuePair<string, string> kvp in _entityProviderColumn)
          {
            sb.AppendLine(@"<tr>");

            // write header cell with property name
            sb.AppendFormat(headerTextFormat, kvp.Value, Environment.NewLine);

            // write cell with property value
            PropertyInfo pi = providerType.GetProperty(kvp.Key);
            object value = pi.GetValue(actionProvider, null);
            sb.AppendLine(string.Format(@"<td>{0}</td>", value));

            sb.AppendLine(@"</tr>");
          }

          sb.AppendLine(@"</table>");
          sb.AppendLine(@"</body>");
          sb.AppendLine(@"</html>");

          // The name matches the ActionProviderName link in the action overview,
          // P.ActionProvider.<name>.html.
          string serviceFileName = string.Format(@"{0}{1}.ActionProvider.{2}.html", Helper.DocumentationHtmlPath, _product, actionProvider.Name);
          File.WriteAllText(serviceFileName, sb.ToString());
        }
      }
    }
	}	
}
