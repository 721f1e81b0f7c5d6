/*
 * Runs a parameterless action whenever the watched object raises PropertyChanged for a bound
 * property name. The constructor subscribes at once and keeps a name-to-action map that holds one
 * action per name.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace QuadaRo.Shared.NotifyPropertyChanged
{
    public class OnPropertyChanged
    {
        private readonly INotifyPropertyChanged _owner;
        private readonly Dictionary<string, Action> _actions;

        /// <exception cref="ArgumentNullException"/>
        public OnPropertyChanged(INotifyPropertyChanged owner)
        {
            if (owner == null) { throw new ArgumentNullException("owner"); }

            _owner = owner;

            // The owner's event now references this instance, which keeps it reachable for as long
            // as the owner is.
            _owner.PropertyChanged += OwnerOnPropertyChanged;

            _actions = new Dictionary<string, Action>(1);
        }

        /// <exception cref="ArgumentException"/>
        public void AddBinding<TU>(Expression<Func<TU>> propertyExpr, Action action)
        {
            // Only this expression overload checks the name against the owner type by reflection.
            // The string overload accepts any name, and that binding fires only if the owner
            // raises exactly that name.
            var propertyName = TypeInspection.NameOf(propertyExpr);

            NotifyPropertyChangedHelper.VerifyProperty(_owner, "owner", propertyName);

            AddBinding(propertyName, action);
        }

        /// <exception cref="ArgumentException"/>
        public void AddBinding(string propertyName, Action action)
        {
            // A second binding for the same name throws instead of replacing or chaining the
            // first. This differs from the forwarding classes, which keep lists.
            if (_actions.ContainsKey(propertyName))
            {
                throw new ArgumentException(
                    string.Format("The property '{0}' is already bound.", propertyName));
            }

            _actions.Add(propertyName, action);
        }

        private void OwnerOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            Action action;
            // Only exact names match. A null or empty PropertyName means all properties changed,
            // so every bound action runs.
            if (string.IsNullOrEmpty(args.PropertyName))
            {
                foreach (var boundAction in _actions.Values)
                {
                    boundAction.Invoke();
                }
            }
            else if (_actions.TryGetValue(args.PropertyName, out action))
            {
                action.Invoke();
            }
        }
    }
}
