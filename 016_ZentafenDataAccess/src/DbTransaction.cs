/*
 * Wraps an Npgsql transaction and writes every collected entity before committing. Entities come
 * from AddBaseObject, which keeps separate deduplicated lists for new and other objects. They also
 * come from the facade's altered list, filtered to states that need writing. Commit and Rollback
 * call the registered event dispatcher only after the database transaction finishes, then report
 * completion to the facade. Dispose drops the dispatcher without calling it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common;
using Npgsql;

namespace Zentafen.DataAccess;

public class DbTransaction : IDbTransaction
{
    private readonly DbaFacade _dbaFacade;
    private DbEventDispatcher _dbEventDispatcher;
    private readonly List<Entities.Base> _baseObjectsAltered;
    private readonly List<Entities.Base> _newBaseObjects;
    /// <summary>
    /// Set by HaveSavedObjects, or by Commit when the facade returns a list. While it is false,
    /// Commit skips the delete and save step.
    /// </summary>
    private bool _haveSavedObjects;

    public DbTransaction(NpgsqlTransaction transaction, DbaFacade dbaFacade)
    {
        NHibernateTransaction = transaction ?? throw new ArgumentNullException();
        _dbaFacade = dbaFacade;

        _baseObjectsAltered = [];
        _newBaseObjects = [];
    }

    public NpgsqlTransaction NHibernateTransaction { get; }

    public void Commit()
    {
        var baseObjectsToCheck = _baseObjectsAltered;
        baseObjectsToCheck.AddRange(_newBaseObjects);

        var facadeBaseObjectsAltered = _dbaFacade.GetBaseObjectsAltered();

        if (facadeBaseObjectsAltered != null)
        {
            // Facade objects in None, TemplateObject or DontSave state are ignored; the rest are
            // added unless already collected.
            foreach (var baseObject in facadeBaseObjectsAltered.Where(baseObject => baseObject.DirtyState != DirtyState.None
                && baseObject.DirtyState != DirtyState.TemplateObject
                && baseObject.DirtyState != DirtyState.DontSave))
            {
                if (!baseObjectsToCheck.Contains(baseObject))
                {
                    baseObjectsToCheck.Add(baseObject);
                }
            }

            _haveSavedObjects = baseObjectsToCheck.Any();
        }

        if (_haveSavedObjects && baseObjectsToCheck.Count > 0)
        {
            // Deletions run before saves. The save list takes every object that is neither None
            // nor Deleted.
            _dbaFacade.Delete(baseObjectsToCheck.Where(bo => bo.DirtyState == DirtyState.Deleted).ToList());
            _dbaFacade.SaveOrUpdate(baseObjectsToCheck.Where(bo => bo.DirtyState != DirtyState.None && bo.DirtyState != DirtyState.Deleted).ToList(), true);
        }

        // After writing, each deleted free text, attribute value or binary attribute value calls
        // SetValuesLoaded on its owning attribute, if it has one.
        foreach (var baseObject in baseObjectsToCheck.Where(bObj => bObj.DirtyState == DirtyState.Deleted))
        {
            switch (baseObject)
            {
                case Entities.FreeText freeText:
                    freeText.Attribute?.SetValuesLoaded();
                    break;

                case Entities.AttributeValue attributeValue:
                    attributeValue.Attribute?.SetValuesLoaded();
                    break;

                case Entities.BinaryAttributeValue binaryAttributeValue:
                    binaryAttributeValue.Attribute?.SetValuesLoaded();
                    break;
            }
        }

        // The dispatcher hears of success only after the database commit returns. If Commit
        // throws, AfterCompletion and TransactionDone are not reached.
        NHibernateTransaction.Commit();
        _dbEventDispatcher?.AfterCompletion(true);

        _dbaFacade.TransactionDone(this);
    }

    public void Rollback()
    {
        NHibernateTransaction.Rollback();
        _dbEventDispatcher?.AfterCompletion(false);
        _dbaFacade.TransactionDone(this);
    }

    public void Dispose()
    {
        // Disposing does not call AfterCompletion, so events collected for an unfinished
        // transaction are not dispatched.
        NHibernateTransaction.Dispose();

        _dbEventDispatcher = null;
    }

    internal void RegisterSynchronization(DbEventDispatcher dbEventDispatcher)
    {
        _dbEventDispatcher = dbEventDispatcher;
    }

    internal void AddBaseObject(Entities.Base baseObject)
    {
        // New objects go to their own list and every other state goes to the altered list, each
        // object once.
        if (baseObject.DirtyState == DirtyState.New)
        {
            if (!_newBaseObjects.Contains(baseObject))
            {
                _newBaseObjects.Add(baseObject);
            }
        }
        else
        {
            if (!_baseObjectsAltered.Contains(baseObject))
            {
                _baseObjectsAltered.Add(baseObject);
            }
        }
    }

    internal void HaveSavedObjects()
    {
        _haveSavedObjects = true;
    }
}
