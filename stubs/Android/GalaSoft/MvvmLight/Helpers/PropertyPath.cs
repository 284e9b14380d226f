// Stand-in of the MvvmLight Android bindings for this project: a chain of properties written as
// an expression (() => ViewModel.Load.State). It reads and writes the last property and tells of
// a change anywhere along the chain (INotifyPropertyChanged), following the chain when a link
// changes.
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace GalaSoft.MvvmLight.Helpers
{
    internal sealed class PropertyPath
    {
        readonly Expression root;
        readonly List<MemberInfo> members = new();
        readonly List<(INotifyPropertyChanged Source, PropertyChangedEventHandler Handler)> subscriptions = new();
        Action changed;

        public PropertyPath(LambdaExpression expression)
        {
            var body = expression.Body;
            while (body is UnaryExpression { NodeType: ExpressionType.Convert } convert)
                body = convert.Operand;
            while (body is MemberExpression member && member.Expression != null)
            {
                members.Insert(0, member.Member);
                body = member.Expression;
            }
            root = body;
        }

        public string LastName => members.LastOrDefault()?.Name;

        object Evaluate(Expression expression) => Expression.Lambda(expression).Compile().DynamicInvoke();

        // The objects along the chain: the root's value, then each property's, up to the owner of the last.
        List<object> Owners()
        {
            var owners = new List<object>();
            object current = root is ConstantExpression constant ? constant.Value : Evaluate(root);
            foreach (var member in members)
            {
                owners.Add(current);
                if (current == null)
                    break;
                current = Read(member, current);
            }
            return owners;
        }

        static object Read(MemberInfo member, object owner) => member switch
        {
            PropertyInfo p => p.GetValue(owner),
            FieldInfo f => f.GetValue(owner),
            _ => null,
        };

        public object Owner => members.Count == 0 ? null : Owners() is var owners && owners.Count == members.Count ? owners[^1] : null;

        public bool TryGetValue(out object value)
        {
            value = null;
            if (members.Count == 0)
            {
                value = Evaluate(root);
                return true;
            }
            var owner = Owner;
            if (owner == null)
                return false;
            value = Read(members[^1], owner);
            return true;
        }

        public void SetValue(object value)
        {
            var owner = Owner;
            if (owner == null)
                return;
            switch (members[^1])
            {
                case PropertyInfo p when p.CanWrite:
                    p.SetValue(owner, value);
                    break;
                case FieldInfo f:
                    f.SetValue(owner, value);
                    break;
            }
        }

        public void Observe(Action onChanged)
        {
            changed = onChanged;
            Subscribe();
        }

        void Subscribe()
        {
            Unsubscribe();
            var owners = Owners();
            for (var i = 0; i < owners.Count; i++)
            {
                if (owners[i] is not INotifyPropertyChanged source)
                    continue;
                var name = members[i].Name;
                PropertyChangedEventHandler handler = (_, e) =>
                {
                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                    {
                        Subscribe();
                        changed?.Invoke();
                    }
                };
                source.PropertyChanged += handler;
                subscriptions.Add((source, handler));
            }
        }

        public void Unsubscribe()
        {
            foreach (var (source, handler) in subscriptions)
                source.PropertyChanged -= handler;
            subscriptions.Clear();
        }
    }
}
