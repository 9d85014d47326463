/*
 * Named script variables bound to a user, held in a list with a name-keyed indexer. A
 * StoreInDatabase variable persists its value as a SYS_LOG row keyed by user id and name, saving
 * on each assignment. When the scope is not the enum default, reading Value queries the database
 * every time instead of using the in-memory field. The UserId setter links the two: its first
 * assignment loads the stored value, and later ones save under the new user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.Entities;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;

public class UserVariables(Guid userId) : List<IUserVariable>, IUserVariables
{
    internal Guid UserId { get; set; } = userId;

    public object? this[string name]
    {
        get
        {
            // Matches the first entry by exact, case-sensitive name; an unknown name returns null.
            return this.FirstOrDefault(item => item.Name.Equals(name))?.Value;
        }
        set
        {
            var variable = this.FirstOrDefault(item => item.Name.Equals(name));
            if (variable == null)
            {
                // A missing name creates an object-typed, non-permanent variable for this list's
                // user and appends it, so setting works for new names.
                variable = new UserVariable<object>(name, null)
                {
                    UserId = UserId
                };

                Add(variable);
            }

            variable.Value = value;
        }
    }

    public UserVariable<TValue> AddUserVariable<TValue>(string name, UserVariablesScope scope)
    {
        // The variable is returned without being added to this list; UserId is assigned while
        // Scope is still NonPermanent, so that setter neither loads nor saves.
        var result = new UserVariable<TValue>(name, default(TValue))
        {
            UserId = UserId,
            Scope = scope
        };

        return result;
    }
}

public abstract class UserVariable : IUserVariable
{
    public Guid UserId { get; set; }
    public abstract string Name { get; set; }
    public abstract object? Value { get; set; }
}

public sealed class UserVariable<TValue> : UserVariable
{
    private const string UserVariableEvent = "USERVARIABLE";
    private object? _value;

    internal UserVariable(string name, TValue? value)
    {
        Name = name;
        // Value is assigned before Scope, so its setter sees the enum default scope.
        Value = value;
        Scope = UserVariablesScope.NonPermanent;
    }

    public UserVariable(string name, UserVariablesScope scope = UserVariablesScope.NonPermanent)
    {
        Name = name;
        Scope = scope;
        // UserId is still empty here, so the stored value is loaded when UserId is assigned.
        _value = default(TValue);
    }

    public override string Name { get; set; }

    public override object? Value
    {
        get =>
            Scope != default(UserVariablesScope)
                ? LoadFromDatabase(UserId)
                : _value!;
        set
        {
            _value = value;
            if (Scope == UserVariablesScope.StoreInDatabase)
            {
                SaveToDatabase(UserId);
            }
        }
    }

    public UserVariablesScope Scope { get; set; }

    private Guid _userId;
    /// <summary>
    /// Hides the base property: assigning through a UserVariable-typed reference sets the base
    /// value and skips this setter.
    /// </summary>
    public new Guid UserId
    {
        get => _userId;
        set
        {
            var previousUserId = _userId;
            _userId = value;
            // Changing the user also persists the current value under the new user key; the first
            // assignment after construction loads the stored value instead.
            if (Scope == UserVariablesScope.StoreInDatabase)
            {
                if (previousUserId == Guid.Empty)
                {
                    _value = LoadFromDatabase(UserId);
                }
                else
                {
                    SaveToDatabase(UserId);
                }
            }
        }
    }

    private void SaveToDatabase(Guid lbUserId)
    {
        using var entity = new Entity();
        // Rows are matched by EVENT "USERVARIABLE" and DATA_1 "<userId>|<name>"; a null value
        // deletes the row, otherwise the row is created if needed and DATA_2 takes the value's
        // ToString().
        var data1 = $"{lbUserId}|{Name}";
        var log = entity.SYS_LOG.FirstOrDefault(item => item.EVENT == UserVariableEvent && item.DATA_1 == data1);
        if (_value is null)
        {
            if (log is null)
            {
                return;
            }
            entity.SYS_LOG.Remove(log);
        }
        else
        {
            if (log is null)
            {
                log = new ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LOG
                {
                    SYS_LOG_ID = Guid.NewGuid(),
                    EVENT = UserVariableEvent,
                    DATA_1 = $"{lbUserId}|{Name}"
                };
                entity.SYS_LOG.Add(log);
            }

            log.DATA_2 = _value?.ToString();
        }

        entity.SaveChanges();
    }

    private TValue LoadFromDatabase(Guid lbUserId)
    {
        using var entity = new Entity();
        var data1 = $"{lbUserId}|{Name}";
        var log = entity.SYS_LOG.FirstOrDefault(item => item.EVENT == UserVariableEvent && item.DATA_1 == data1);
        if (log != null)
        {
            // Takes the text after the last '=', or the whole text if there is none, and converts
            // it to TValue or to its underlying type when TValue is nullable; e.g. "5" with TValue
            // int gives 5.
            var paramValue = log.DATA_2?.Split("=").Last();
            return (TValue) Convert.ChangeType(paramValue, Nullable.GetUnderlyingType(typeof(TValue)) ?? typeof(TValue));
        }

        return default(TValue)!;
    }
}
