/*
 * Imports service definitions into the shared documentation header (Helper.Header) from
 * service-location config files picked in a list. Each selected file becomes a solution area, or
 * reuses one, and each configured service and action is recorded with property names read from
 * entity or action metadata. Window_Loaded fills the list and builds the two progress wrappers,
 * which ImportClick then depends on. Entries already present keep their data and only get missing
 * properties appended. Per-service failures don't stop the run; they are gathered into one
 * StringBuilder and shown in a single warning at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using EntityDocumentation.Data;
using Exact.Services.MetaModel.Action.Data;
using MetaAction = Exact.Services.MetaModel.Action;
using MetaEntity = Exact.Services.MetaModel.Entity;

namespace EntityDocumentation.Overview
{
  /// <summary>
  /// Interaction logic for ImportFromServiceLocator.xaml
  /// </summary>
  public partial class ImportFromServiceLocator : Window
  {
    /// <summary>
    /// Wraps the solution-level bar and text from the XAML; it stays null until Window_Loaded runs,
    /// so ImportClick relies on the window having loaded first.
    /// </summary>
    Data.ProgressBar solutionProgress;
    /// <summary>
    /// Wraps the per-entity bar and text; it is restarted for each selected service locator, so it
    /// shows progress only within the current solution.
    /// </summary>
    Data.ProgressBar entityProgress;

    public ImportFromServiceLocator ()
    {
      InitializeComponent ();
    }

    /// <summary>
    /// Lists every file in Helper.ProductXmdPath that matches the pattern, with the
    /// ProductDomainPath prefix and its backslash removed, giving relative paths such as one
    /// starting with "xmd\". That relative string is later used both as the SolutionArea key and as
    /// the argument to ServiceLocator.Current.
    /// </summary>
    void Window_Loaded ( object sender, RoutedEventArgs e )
    {
      List<string> serviceLocator = new List<string> ();
      foreach ( string service in Directory.GetFiles ( Helper.ProductXmdPath, "exact.servicelocation*.config" ) )
      {
        serviceLocator.Add ( service.Replace ( string.Format ( @"{0}\", Helper.ProductDomainPath ), "" ) );
      }
      lst.ItemsSource = serviceLocator;

      solutionProgress = new Data.ProgressBar ( progressBarSolution, progressTextSolution );
      entityProgress = new Data.ProgressBar ( progressBarEntity, progressTextEntity );
    }

    /// <summary>
    /// The incoming data argument is ignored and replaced, because the caller passes the null it
    /// just found. The entity is added to the solution area before the try block, so a metadata
    /// failure still leaves it in the list, with an empty property list and the flags set before
    /// the failing call.
    /// </summary>
    private void AddNewEntity ( Data.Entity data,
                                Exact.Services.Utilities.Locator.Configuration.Service service,
                                SolutionArea solutionArea,
                                MetaEntity.Metadata meta,
                                StringBuilder sb,
                                string serviceLocator )
    {
      data = new Data.Entity
      {
        Name = service.Name,
        EntitiesProviderName = service.EntitiesOperationsProviderName,
        FixedCriteria = service.FixedCriteriaPath,
        EntityProviderName = service.OperationsProviderName,
        MetadataProviderName = service.MetadataProviderName,
      };

      data.PropertyList = new PropertyList ();
      solutionArea.EntityList.Add ( data );

      Exact.Services.MetaModel.Entity.Data.MetadataEntity metadataEntity;
      try
      {
        // Only these two exact provider names count as metadata-generated; that flag alone decides
        // CanOpenNew and CanValidate below.
        data.IsMetadataGenerated = service.OperationsProviderName == "Exact.EntityOperations.ESE" || service.OperationsProviderName == "Exact.EntityOperations.EG";
        data.SupportRetrieveSet = !string.IsNullOrEmpty ( service.EntitiesOperationsProviderName );
        // A case-sensitive prefix test, so "BrowseOrders" matches but "browseOrders" does not.
        data.IsBrowseEntity = service.Name.StartsWith ( "Browse" );

        metadataEntity = meta.Retrieve ( service.Name );
        // Browse entities never get CRUD rights, whatever the metadata grants; for example,
        // "BrowseAccounts" with a Create permission still gets CanCreate false, and therefore
        // CanSave false.
        data.CanCreate = metadataEntity.OperationPermissions.Operations.Contains ( "Create" ) && !data.IsBrowseEntity;
        data.CanRetrieve = metadataEntity.OperationPermissions.Operations.Contains ( "Retrieve" ) && !data.IsBrowseEntity;
        data.CanUpdate = metadataEntity.OperationPermissions.Operations.Contains ( "Update" ) && !data.IsBrowseEntity;
        data.CanDelete = metadataEntity.OperationPermissions.Operations.Contains ( "Delete" ) && !data.IsBrowseEntity;
        data.CanSave = data.CanCreate || data.CanUpdate;
        data.CanOpenNew = data.IsMetadataGenerated && !data.IsBrowseEntity;
        data.CanValidate = data.IsMetadataGenerated && !data.IsBrowseEntity;

        data.CanRestCreate = data.CanCreate;
        // REST retrieve follows whether a set provider is configured, not the Retrieve permission,
        // so an entity can have CanRetrieve true but CanRestRetrieve false.
        data.CanRestRetrieve = data.SupportRetrieveSet;
        data.CanRestUpdate = data.CanUpdate;
        data.CanRestDelete = data.CanDelete;

        foreach ( Exact.Services.MetaModel.Entity.Data.MetadataProperty property in metadataEntity.Interface.Properties )
        {
          data.PropertyList.Add ( new Data.Property
           {
             Name = property.Name,
             NameKnownInRest = GetNameKnownInRest ( data.Name, property.Name )
           } );
        }
      }
      catch ( Exception ex )
      {
        // Records "locator:service" with "xmd\" removed from the locator path. The outer exception
        // message isn't written here; only an inner message, when there is one, adds a second
        // line.
        sb.AppendLine ( string.Format ( "{0}:{1}", serviceLocator.Replace ( "xmd\\", "" ), service.Name ) );
        if ( ex.InnerException != null )
          sb.AppendLine ( string.Format ( " - {0}", ex.InnerException.Message ) );
      }
    }

    /// <summary>
    /// Runs for entities already in the solution area. It appends only metadata properties whose
    /// names aren't listed yet. Existing properties are never removed or renamed here, except
    /// through the patch step.
    /// </summary>
    private void AddNewEntityProperty ( Data.SolutionArea solution,
                                        Data.Entity data,
                                        Exact.Services.Utilities.Locator.Configuration.Service service,
                                        MetaEntity.Metadata meta,
                                        StringBuilder sb,
                                        string serviceLocator )
    {
      Exact.Services.MetaModel.Entity.Data.MetadataEntity metadataEntity;
      // check properties
      try
      {
        metadataEntity = meta.Retrieve ( service.Name );
        // The name check rebuilds the name projection for each metadata property, and new
        // additions are seen by later checks, so duplicates within one metadata list are added
        // once.
        foreach ( Exact.Services.MetaModel.Entity.Data.MetadataProperty property in metadataEntity.Interface.Properties.Where ( m => !data.PropertyList.Select ( p => p.Name ).Contains ( m.Name ) ) )
        {
          data.PropertyList.Add ( new Data.Property
          {
            Name = property.Name,
            NameKnownInRest = GetNameKnownInRest ( data.Name, property.Name )
          } );
        }
        // Runs only when metadata retrieval succeeded, because it sits inside the try; a failed
        // retrieve leaves the saved REST settings untouched.
        PatchSavedEntityConfiguration ( solution, data );
      }
      catch ( Exception ex )
      {
        sb.AppendLine ( string.Format ( "{0}:{1}", serviceLocator.Replace ( "xmd\\", "" ), service.Name ) );
        if ( ex.InnerException != null )
          sb.AppendLine ( string.Format ( " - {0}", ex.InnerException.Message ) );
      }
    }

    /// <summary>
    /// Like AddNewEntity, it replaces the null argument and registers the action before loading
    /// metadata. If the output metadata call fails after the input call succeeded, the input list
    /// stays filled and the output list stays empty.
    /// </summary>
    private void AddNewAction ( Data.Action data,
                                Exact.Services.Utilities.Locator.Configuration.Action service,
                                SolutionArea solutionArea,
                                MetaAction.Metadata meta,
                                StringBuilder sb,
                                string serviceLocator )
    {
      data = new Data.Action
      {
        Name = service.Name,
        ActionProviderName = service.OperationsProviderName
      };

      data.InputPropertyList = new PropertyList ();
      data.OutputPropertyList = new PropertyList ();
      solutionArea.ActionList.Add ( data );

      MetadataAction metadataAction;
      try
      {
        metadataAction = meta.RetrieveInputMetadata ( service.Name );
        foreach ( MetadataProperty property in metadataAction.Properties )
        {
          data.InputPropertyList.Add ( new Data.Property
          {
            Name = property.Name,
            NameKnownInRest = GetNameKnownInRest ( data.Name, property.Name )
          } );
        }

        metadataAction = meta.RetrieveOutputMetadata ( service.Name );
        foreach ( MetadataProperty property in metadataAction.Properties )
        {
          data.OutputPropertyList.Add ( new Data.Property
          {
            Name = property.Name,
            NameKnownInRest = GetNameKnownInRest ( data.Name, property.Name )
          } );
        }
      }
      catch ( Exception ex )
      {
        sb.AppendLine ( string.Format ( "{0}:{1}", serviceLocator.Replace ( "xmd\\", "" ), service.Name ) );
        if ( ex.InnerException != null )
          sb.AppendLine ( string.Format ( " - {0}", ex.InnerException.Message ) );
      }
    }

    /// <summary>
    /// Saved actions may lack either property list, so each one is created on demand before names
    /// are compared. Input is handled before output; a failure on input skips the output merge.
    /// </summary>
    private void AddNewActionProperty ( Data.Action data,
                                        Exact.Services.Utilities.Locator.Configuration.Action service,
                                        MetaAction.Metadata meta,
                                        StringBuilder sb,
                                        string serviceLocator )
    {
      MetadataAction metadataAction;
      // in property
      try
      {
        metadataAction = meta.RetrieveInputMetadata ( service.Name );
        if (data.InputPropertyList == null)
        {
          data.InputPropertyList = new PropertyList ();
        }
        foreach ( MetadataProperty property in metadataAction.Properties.Where ( m => !data.InputPropertyList.Select ( p => p.Name ).Contains ( m.Name ) ) )
        {
          data.InputPropertyList.Add ( new Data.Property
          {
            Name = property.Name,
            NameKnownInRest = GetNameKnownInRest ( data.Name, property.Name )
          } );
        }

        metadataAction = meta.RetrieveOutputMetadata ( service.Name );
        if ( data.OutputPropertyList == null )
        {
          data.OutputPropertyList = new PropertyList ();
        }
        foreach ( MetadataProperty property in metadataAction.Properties.Where ( m => !data.OutputPropertyList.Select ( p => p.Name ).Contains ( m.Name ) ) )
        {
          data.OutputPropertyList.Add ( new Data.Property
          {
            Name = property.Name,
            NameKnownInRest = GetNameKnownInRest ( data.Name, property.Name )
          } );
        }
      }
      catch ( Exception ex )
      {
        // Unlike the other catch blocks, this one also includes the outer exception message in
        // parentheses after the service name.
        sb.AppendLine ( string.Format ( "{0}:{1} ({2})", serviceLocator.Replace ( "xmd\\", "" ), service.Name, ex.Message ) );
        if ( ex.InnerException != null )
          sb.AppendLine ( string.Format ( " - {0}", ex.InnerException.Message ) );
      }
    }

    /// <summary>
    /// Builds the name used for REST by suffixing "Property" when it equals the entity name
    /// (ordinal, case-sensitive), then turning dots and spaces into underscores. Example: entity
    /// "Account", property "Account" gives "AccountProperty"; "Address.City" gives "Address_City";
    /// "Line Number" gives "Line_Number".
    /// </summary>
    private string GetNameKnownInRest ( string entityName, string propertyName )
    {
      string name = propertyName;
      if ( entityName == propertyName )
        name = string.Format ( "{0}Property", propertyName );
      return name.Replace ( ".", "_" ).Replace ( " ", "_" );
    }

    /// <summary>
    /// Only while the solution's version for this feature is below 1 does it overwrite the saved
    /// REST flags with the current CRUD flags and recompute every property's REST name, discarding
    /// earlier edits to those values. ImportClick calls CurrentVersionVerified after each solution
    /// area, which this check depends on.
    /// </summary>
    private void PatchSavedEntityConfiguration ( Data.SolutionArea solution, Data.Entity data )
    {
      if ( solution.CurrentVersion ( FeatureEnum.ImportFromServiceLocator ) < 1 )
      {
        data.CanRestCreate = data.CanCreate;
        data.CanRestRetrieve = data.SupportRetrieveSet;
        data.CanRestUpdate = data.CanUpdate;
        data.CanRestDelete = data.CanDelete;

        foreach ( Data.Property property in data.PropertyList )
        {
          property.NameKnownInRest = GetNameKnownInRest ( data.Name, property.Name );
        }
      }
    }

    private void ImportClick ( object sender, RoutedEventArgs e )
    {
      StringBuilder sb = new StringBuilder ();

      MetaEntity.Metadata metaEntity = new MetaEntity.Metadata ();
      MetaAction.Metadata metaAction = new MetaAction.Metadata ();

      // The maximum is the number of selected files, and Progress is called once per file.
      solutionProgress.Start ( 0, lst.SelectedItems.Count, "" );
      foreach ( string serviceLocator in lst.SelectedItems )
      {
        // Areas are matched by the exact relative path string, so a file imported earlier under a
        // differently cased or prefixed path would not be found and a second area would be
        // created.
        SolutionArea solutionArea = Helper.Header.SolutionArea.FirstOrDefault ( sa => sa.ServiceLocator == serviceLocator );
        solutionProgress.Progress ( string.Format ( "Solution: {0}", serviceLocator ) );
        if ( solutionArea == null )
        {
          // New areas get empty entity and action lists straight away, because the loops below
          // call FirstOrDefault on them without null checks.
          solutionArea = new SolutionArea ( true ) { ServiceLocator = serviceLocator, Name = serviceLocator };
          solutionArea.EntityList = new EntityList ();
          solutionArea.ActionList = new ActionList ();
          Helper.Header.SolutionArea.Add ( solutionArea );
        }

        // ServiceLocator.Current(serviceLocator) is called again for the loop and again for
        // actions. Counts stay consistent only if it returns the same configuration each time.
        entityProgress.Start ( 0, Exact.Services.Utilities.Locator.ServiceLocator.Current ( serviceLocator ).Services.Count, "" );
        foreach ( Exact.Services.Utilities.Locator.Configuration.Service service in Exact.Services.Utilities.Locator.ServiceLocator.Current ( serviceLocator ).Services )
        {
          entityProgress.Progress ( string.Format ( "Entity: {0} ", service.Name ) );
          // Entities are matched by exact name within this area only; the same service name in
          // another locator file is a separate entry.
          Data.Entity entity = solutionArea.EntityList.FirstOrDefault ( l => l.Name == service.Name );
          if (entity == null)
          {
            AddNewEntity ( entity, service, solutionArea, metaEntity, sb, serviceLocator );
          }
          else
          {
            AddNewEntityProperty ( solutionArea, entity, service, metaEntity, sb, serviceLocator );
          }

          if (!string.IsNullOrEmpty(service.OperationsProviderName))
          {
            // EntityProvider
            Data.EntityProvider ep = null;
            // The header-wide provider lists may be absent in loaded data, so each is created
            // lazily and then kept free of duplicates by comparing names.
            if (Helper.Header.EntityProvider == null)
            {
              Helper.Header.EntityProvider = new EntityProviderList ();
            }
            ep = Helper.Header.EntityProvider.FirstOrDefault ( ep1 => ep1.Name == service.OperationsProviderName );

            if (ep == null)
            {
              Helper.Header.EntityProvider.Add ( new Data.EntityProvider ()
              {
                Name = service.OperationsProviderName
              } );
            }
          }

          if ( !string.IsNullOrEmpty ( service.EntitiesOperationsProviderName ) )
          {
            // EntitiesProvider
            Data.EntitiesProvider ep = null;
            if ( Helper.Header.EntitiesProvider == null )
            {
              Helper.Header.EntitiesProvider = new EntitiesProviderList ();
            }
            ep = Helper.Header.EntitiesProvider.FirstOrDefault ( ep1 => ep1.Name == service.EntitiesOperationsProviderName );

            if ( ep == null )
            {
              Helper.Header.EntitiesProvider.Add ( new Data.EntitiesProvider ()
              {
                Name = service.EntitiesOperationsProviderName
              } );
            }
          }
        }

        // add actions
        if (solutionArea.ActionList == null)
        {
          solutionArea.ActionList = new ActionList ();
        }

        foreach ( Exact.Services.Utilities.Locator.Configuration.Action service in Exact.Services.Utilities.Locator.ServiceLocator.Current ( serviceLocator ).Actions )
        {
          // A null result sends control to AddNewAction, which creates the entry; otherwise only
          // missing properties are merged into the existing action.
          Data.Action action = solutionArea.ActionList.FirstOrDefault ( l => l.Name == service.Name );
          if ( action == null )
          {
            AddNewAction ( action, service, solutionArea, metaAction, sb, serviceLocator );
          }
          else
          {
            AddNewActionProperty ( action, service, metaAction, sb, serviceLocator );
          }

          if ( !string.IsNullOrEmpty ( service.OperationsProviderName ) )
          {
            // ActionProvider
            Data.ActionProvider ep = null;
            if ( Helper.Header.ActionProvider == null )
            {
              Helper.Header.ActionProvider = new ActionProviderList ();
            }
            ep = Helper.Header.ActionProvider.FirstOrDefault ( ep1 => ep1.Name == service.OperationsProviderName );

            if ( ep == null )
            {
              Helper.Header.ActionProvider.Add ( new Data.ActionProvider ()
              {
                Name = service.OperationsProviderName
              } );
            }
          }

        }
        // Marks this area as processed at the current feature version, so later imports of it skip
        // PatchSavedEntityConfiguration.
        solutionArea.CurrentVersionVerified ( FeatureEnum.ImportFromServiceLocator );
      }

      // Errors from every service and action are shown together in one warning; the "Done!" box
      // follows whether or not any were found.
      if ( sb.Length > 0 )
        MessageBox.Show ( sb.ToString (), string.Format ( "{0} -Error found", this.Title ), MessageBoxButton.OK, MessageBoxImage.Warning );

      MessageBox.Show ( "Done!", this.Title, MessageBoxButton.OK, MessageBoxImage.Information );

      // The progress bars are stopped only after both message boxes have been closed, so they
      // still show the final state while the results are on screen.
      solutionProgress.Stop ();
      entityProgress.Stop ();
    }
  }
}
