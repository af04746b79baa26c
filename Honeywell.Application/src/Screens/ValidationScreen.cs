/*
 * Base screen that runs validation rules and reports their messages to WPF bindings through
 * INotifyDataErrorInfo. Subclasses register rules with AddValidationRule. Each property change
 * notification looks up the rule stored under that name and, if the rule validates on update, runs
 * it asynchronously. Validate() instead runs every registered rule synchronously, including named
 * rules that never run on update. Both paths write the shared error dictionary and call
 * RaiseErrorsChanged, and activation clears all stored errors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Caliburn.Micro;
using Honeywell.Application.Helper;
using Honeywell.Application.Validation;

namespace Honeywell.Application.Screens
{
    public class ValidationScreen : Screen, INotifyDataErrorInfo
    {
        #region private members

        /// <summary>
        /// Keyed by property full name or by a free rule name; adding under an existing key
        /// replaces the earlier rule.
        /// </summary>
        private readonly Dictionary<string, ValidationRule> _validationRules = new Dictionary<string, ValidationRule>();

        /// <summary>
        /// An entry exists only while its list is non-empty, so HasErrors can simply count keys.
        /// </summary>
        private readonly Dictionary<string, ICollection<string>> _validationErrors =
            new Dictionary<string, ICollection<string>>();

        /// <summary>
        /// Per-property counter bumped on each update-triggered run; a finished run whose counter
        /// no longer matches is stale.
        /// </summary>
        private readonly Dictionary<string, int> _validationVersions = new Dictionary<string, int>();

        #endregion

        #region protected methods

        protected override void OnActivate()
        {
            base.OnActivate();
            // Clearing here means a reactivated screen shows no leftover errors until the next
            // change or Validate().
            ClearValidation();
        }

        /// <summary>
        /// async void: validation finishes after the property notification returns, and exceptions
        /// from conditions are not seen by the caller. The continuation resumes on the caller's
        /// context, and a result superseded by a newer change to the same property is dropped.
        /// </summary>
        public override async void NotifyOfPropertyChange(string propertyName = null)
        {
            base.NotifyOfPropertyChange(propertyName);

            // Only a rule registered under exactly this string is found. The AllErrors and
            // HasErrors notifications from RaiseErrorsChanged also arrive here and stop at this
            // check unless a rule uses those names.
            var rule = GetValidationRule(propertyName);
            if (rule == null ) return;
            if (!rule.ValidationOnUpdate) return;

            int version;
            _validationVersions.TryGetValue(propertyName, out version);
            // Example: two quick edits of Name set its counter to 1 and then 2; if the first run
            // finishes after the second started, it compares 1 with 2 at the check below and
            // returns without touching errors.
            _validationVersions[propertyName] = ++version;

            var result = await rule.Validate();

            if (_validationVersions[propertyName] != version) return;

            var validationResult = result != null && result.Count > 0;

            if (validationResult)
            {
                _validationErrors[propertyName] = result;
                RaiseErrorsChanged(propertyName);
            }
            else
            {
                // Remove and notify only when an entry exists, so a property that stays valid
                // raises no ErrorsChanged.
                if (_validationErrors.ContainsKey(propertyName))
                {
                    _validationErrors.Remove(propertyName);
                    RaiseErrorsChanged(propertyName);
                }
            }

            // FinalAction receives true when valid, and it runs after ErrorsChanged, so the
            // callback already sees the updated HasErrors.
            rule.FinalAction.Invoke(!validationResult);
        }

        #endregion

        #region public methods

        /// <summary>
        /// Returns the stored rule so conditions can be chained; with validationOnUpdate false,
        /// only Validate() runs it.
        /// </summary>
        protected ValidationRule AddValidationRule<TProperty>(Expression<Func<TProperty>> expression, bool validationOnUpdate = true)
        {
            var propertyFullname = expression.GetPropertyFullName();
            _validationRules[propertyFullname] = new ValidationRule { PropertyName = propertyFullname, ValidationOnUpdate = validationOnUpdate };
            return _validationRules[propertyFullname];
        }

        /// <summary>
        /// Named rules never run on update; only Validate() evaluates them, and their messages are
        /// stored under the rule name.
        /// </summary>
        protected ValidationRule AddValidationRule(string ruleName)
        {
            _validationRules[ruleName] = new ValidationRule { PropertyName = ruleName, ValidationOnUpdate = false };
            return _validationRules[ruleName];
        }

        public void RemoveValidationRule<TProperty>(Expression<Func<TProperty>> expression)
        {
            RemoveValidationRule(expression.GetPropertyFullName());
        }

        public void RemoveValidationRule(string ruleName)
        {
            if (_validationRules.ContainsKey(ruleName))
                _validationRules.Remove(ruleName);
        }

        public ValidationRule GetValidationRule<TProperty>(Expression<Func<TProperty>> expression)
        {
            var propertyFullname = expression.GetPropertyFullName();
            return _validationRules.ContainsKey(propertyFullname) ? _validationRules[propertyFullname] : null;
        }

        public ValidationRule GetValidationRule(string ruleName)
        {
            return _validationRules.ContainsKey(ruleName) ? _validationRules[ruleName] : null;
        }

        /// <summary>
        /// Blocks the caller on each rule in turn. Unlike the update path, it skips FinalAction and
        /// ignores the version counters.
        /// </summary>
        public bool Validate()
        {
            foreach (var validationRule in _validationRules.Values)
            {
                var task = validationRule.Validate();

                task.Wait();

                var result = task.Result;
                if (result != null && result.Count > 0)
                {
                    _validationErrors[validationRule.PropertyName] = result;
                    RaiseErrorsChanged(validationRule.PropertyName);
                }
                else
                {
                    if (_validationErrors.ContainsKey(validationRule.PropertyName))
                    {
                        _validationErrors.Remove(validationRule.PropertyName);
                        RaiseErrorsChanged(validationRule.PropertyName);
                    }
                }
            }
            return !HasErrors;
        }

        public void ClearValidation()
        {
            // Keys are copied first because removing entries while enumerating the key collection
            // throws.
            var keys = _validationErrors.Keys.ToList();
            foreach (var key in keys)
            {
                _validationErrors.Remove(key);
                RaiseErrorsChanged(key);
            }
        }

        #endregion

        #region INotifyDataErrorInfo members

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        private void RaiseErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            NotifyOfPropertyChange(() => AllErrors);
            NotifyOfPropertyChange(() => HasErrors);
        }

        public IEnumerable GetErrors(string propertyName)
        {
            // Null or empty names, which INotifyDataErrorInfo uses for object-level errors, and
            // valid properties both return null.
            return (string.IsNullOrEmpty(propertyName) || !_validationErrors.ContainsKey(propertyName)) ? null : _validationErrors[propertyName];
        }

        public bool HasErrors => _validationErrors.Count > 0;

        public IEnumerable<string> AllErrors
        {
            get
            {
                var errors = new List<string>();
                foreach (var error in _validationErrors)
                    errors.AddRange(error.Value.Select(e => e + " (" + error.Key + ")"));
                return errors;
            }
        }

        #endregion

    }
}
