/*
 * Lets an admin view, create, edit and delete the one subclass designator of a class definition.
 * The designator's fields are shown as five text property items. Add swaps in blank items that
 * have no backing entity. Save then creates the designator if there is none, writes the editable
 * items onto it and records a new or edited metadata event, all inside one transaction. Remove
 * deletes the designator, records a delete event and empties the item list. Which commands are
 * available depends on _designator and the user type, so each change of state asks WPF to
 * re-evaluate the commands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.DbModel.Entities;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIComponents;

namespace Zentafen.DatabaseAdmin.ViewModels;

/// <summary>
/// Subclass designator <see cref="BaseViewModel"/> class
/// </summary>
internal class SubclassDesignatorViewModel : BaseViewModel, IValueModifierExectuor
{
    private readonly DbSession _dbSession;
    private readonly ClassDef _classDef;
    /// <summary>
    /// Null when the class has no designator, after Add until Save creates one, and after a
    /// successful Remove.
    /// </summary>
    private Definition? _designator;

    /// <summary>
    /// View model constructor
    /// </summary>
    /// <param name="dbSession"></param>
    /// <param name="classDef"></param>
    public SubclassDesignatorViewModel(DbSession dbSession, ClassDef classDef)
    {
        _dbSession = dbSession;
        _classDef = classDef;

        _designator = _classDef.SubClassDesignator;
        MetaProperties = new ObservableCollection<TablePropertyItem>();

        if (_designator != null)
        {
            PopulateProperties(_designator);
        }

        AddCommand = new RelayCommand(AddAction, _ => _designator == null && _dbSession.DbUser?.UserType == ZentafenUserType.Admin);
        // Remove also requires the loaded designator to be the same instance the class definition
        // currently refers to.
        RemoveCommand = new RelayCommand(RemoveAction, _ => _designator != null && _classDef.SubClassDesignator == _designator && _dbSession.DbUser?.UserType == ZentafenUserType.Admin);
    }

    /// <summary>
    /// Observable collection of designator properties to present/modify
    /// </summary>
    public ICollection<TablePropertyItem> MetaProperties
    {
        get; private set;
    }

    /// <summary>
    /// Add designator command
    /// </summary>
    public ICommand AddCommand { get; }

    /// <summary>
    /// Remove designator command
    /// </summary>
    public ICommand RemoveCommand { get; }

    public void Save()
    {
        IDbTransaction trans = _dbSession.DbFacade.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
        try
        {
            bool existing = true;

            // A null designator here means Add was used, so one is created first; its placeholder
            // name is overwritten by the Name item below.
            if (_designator == null)
            {
                // Create new designator
                VersionReference? verRef = _dbSession.DbFacade.MetaDAO.GetMetadataVersionReference() as VersionReference;
                _designator = _dbSession.DbFacade.MetaDAO.CreateSubclassDesignator(_classDef, "TempName", verRef) as Definition;
                existing = false;
            }

            // Only the first four items (name, tooltip, help text, description) are written back,
            // because the fifth shows the read-only MetaId. PopulateProperties must have run
            // first: with an empty list, ElementAt throws and the transaction is rolled back.
            MetaProperties.ElementAt(0).ApplyValue(_designator!);
            MetaProperties.ElementAt(1).ApplyValue(_designator!);
            MetaProperties.ElementAt(2).ApplyValue(_designator!);
            MetaProperties.ElementAt(3).ApplyValue(_designator!);

            Definition definition = _designator!;

            // The designator loaded at construction gets an edited event, while one created above
            // gets a new event.
            if (existing)
                _dbSession.DbFacade.MetaDAO.CreateEditedMetadataEvent(definition);
            else
                _dbSession.DbFacade.MetaDAO.CreateNewMetadataEvent(definition);

            trans.Commit();
        }
        catch (Exception exception)
        {
            // The rollback runs before the shared error handler, and the exception is rethrown, so
            // callers see the failure and the command refresh below is skipped.
            trans.Rollback();
            this.HandleDbTransactionException(exception, _dbSession);
            throw;
        }
        CommandManager.InvalidateRequerySuggested();
    }

    public bool IsValid()
    {
        return MetaProperties.All(propertyItem => propertyItem.IsValid());
    }

    public bool IsModified()
    {
        return MetaProperties.Any(propertyItem => propertyItem.IsModified());
    }

    private void PopulateProperties(Definition designator)
    {
        _designator = designator;
        MetaProperties.Clear();

        MetaProperties.Add(new TextTablePropertyItem(Strings.Name, true, false, 50, TextBoxMaskType.Default, designator, nameof(Definition.Name)));
        MetaProperties.Add(new TextTablePropertyItem(Strings.Tooltip, false, false, 50, TextBoxMaskType.Default, designator, nameof(Definition.ToolTip)));
        MetaProperties.Add(new TextTablePropertyItem(Strings.HelpText, false, false, 0, TextBoxMaskType.Default, designator, nameof(Definition.Help)));
        MetaProperties.Add(new TextTablePropertyItem(Strings.Description, false, false, 100, TextBoxMaskType.Default, designator, nameof(Definition.Description)));
        MetaProperties.Add(new TextTablePropertyItem(Strings.Id, false, true, 0, TextBoxMaskType.Integer, designator, nameof(Definition.MetaId)));
    }

    private void AddAction(object? param)
    {
        // Passing null gives items with no original value, so the text fields start empty (MetaId
        // null, since it uses the integer mask). It also sets _designator to null, which sends the
        // next Save down its create path.
        PopulateProperties(null!);
        CommandManager.InvalidateRequerySuggested();
    }

    private void RemoveAction(object? param)
    {
        IDbTransaction trans = _dbSession.DbFacade.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
        try
        {
            // The delete event is written while the designator still exists, and both steps share
            // one transaction.
            _dbSession.DbFacade.MetaDAO.CreateDeleteMetadataEvent(_designator!);
            _dbSession.DbFacade.MetaDAO.DeleteSubclassDesignator(_classDef);

            trans.Commit();
        }
        catch (Exception exception)
        {
            trans.Rollback();
            this.HandleDbTransactionException(exception, _dbSession);
            throw;
        }
        // Local state is cleared only after a successful commit; if the delete fails, the
        // designator stays displayed.
        _designator = null;
        MetaProperties.Clear();
        CommandManager.InvalidateRequerySuggested();
    }

    protected override void DisposeAndCleanUp()
    {
        base.DisposeAndCleanUp();
        MetaProperties.Clear();
        MetaProperties = null!;
        _designator = null;
    }
}
