// Stand-in for StrangeIoC (strange.*): a small working injector, signals, signal-bound commands, mediation and contexts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

[AttributeUsage(AttributeTargets.Property)]
public class InjectAttribute : Attribute
{
}

namespace strange.framework.api
{
    public interface IBinder
    {
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
    public class EventDispatcher
    {
    }
}

namespace strange.extensions.signal.impl
{
    public class BaseSignal
    {
        internal Type[] types = Type.EmptyTypes;
        readonly List<KeyValuePair<Delegate, Action<object[]>>> listeners = new List<KeyValuePair<Delegate, Action<object[]>>>();

        internal void Add(Delegate key, Action<object[]> call)
        {
            listeners.Add(new KeyValuePair<Delegate, Action<object[]>>(key, call));
        }
        protected void Remove(Delegate key)
        {
            listeners.RemoveAll(l => Equals(l.Key, key));
        }
        protected void Raise(params object[] args)
        {
            foreach (var l in listeners.ToArray())
            {
                l.Value(args);
            }
        }
    }

    public class Signal : BaseSignal
    {
        public void AddListener(Action a) { Add(a, x => a()); }
        public void RemoveListener(Action a) { Remove(a); }
        public void Dispatch() { Raise(); }
    }

    public class Signal<T> : BaseSignal
    {
        public Signal() { types = new[] { typeof(T) }; }
        public void AddListener(Action<T> a) { Add(a, x => a((T)x[0])); }
        public void RemoveListener(Action<T> a) { Remove(a); }
        public void Dispatch(T t) { Raise(t); }
    }

    public class Signal<T, U> : BaseSignal
    {
        public Signal() { types = new[] { typeof(T), typeof(U) }; }
        public void AddListener(Action<T, U> a) { Add(a, x => a((T)x[0], (U)x[1])); }
        public void RemoveListener(Action<T, U> a) { Remove(a); }
        public void Dispatch(T t, U u) { Raise(t, u); }
    }

    public class Signal<T, U, V> : BaseSignal
    {
        public Signal() { types = new[] { typeof(T), typeof(U), typeof(V) }; }
        public void AddListener(Action<T, U, V> a) { Add(a, x => a((T)x[0], (U)x[1], (V)x[2])); }
        public void RemoveListener(Action<T, U, V> a) { Remove(a); }
        public void Dispatch(T t, U u, V v) { Raise(t, u, v); }
    }
}

namespace strange.extensions.injector.api
{
    public interface IInjectionBinding
    {
        IInjectionBinding To<T>();
        IInjectionBinding ToSingleton();
    }

    public interface IInjectionBinder
    {
        IInjectionBinding Bind<T>();
        void Unbind<T>();
        T GetInstance<T>();
    }
}

namespace strange.extensions.injector.impl
{
    public class InjectionBinding : IInjectionBinding
    {
        internal Type concrete;
        internal bool singleton;
        internal object instance;
        public IInjectionBinding To<T>() { concrete = typeof(T); return this; }
        public IInjectionBinding ToSingleton() { singleton = true; return this; }
    }

    public class InjectionBinder : IInjectionBinder, strange.framework.api.IBinder
    {
        readonly Dictionary<Type, InjectionBinding> bindings = new Dictionary<Type, InjectionBinding>();

        public InjectionBinder()
        {
            bindings[typeof(IInjectionBinder)] = new InjectionBinding { instance = this };
        }

        public IInjectionBinding Bind<T>()
        {
            return bindings[typeof(T)] = new InjectionBinding { concrete = typeof(T) };
        }

        public void Unbind<T>() { bindings.Remove(typeof(T)); }

        public T GetInstance<T>() { return (T)GetInstance(typeof(T)); }

        internal object GetInstance(Type t)
        {
            InjectionBinding b;
            if (!bindings.TryGetValue(t, out b))
            {
                return null;
            }
            if (b.instance != null)
            {
                return b.instance;
            }
            object o = Activator.CreateInstance(b.concrete);
            if (b.singleton)
            {
                b.instance = o;
            }
            Inject(o, Type.EmptyTypes, new object[0]);
            return o;
        }

        // 参数按类型注入（信号的参数、视图），其余从绑定取
        internal void Inject(object o, Type[] types, object[] values)
        {
            foreach (PropertyInfo p in o.GetType().GetProperties())
            {
                if (!p.IsDefined(typeof(InjectAttribute)) || !p.CanWrite)
                {
                    continue;
                }
                int i = Array.FindIndex(types, t => p.PropertyType.IsAssignableFrom(t));
                p.SetValue(o, i >= 0 ? values[i] : GetInstance(p.PropertyType));
            }
        }
    }
}

namespace strange.extensions.command.api
{
    public interface ICommandBinding
    {
        ICommandBinding To<T>();
        ICommandBinding Once();
    }

    public interface ICommandBinder
    {
        ICommandBinding Bind<T>();
    }
}

namespace strange.extensions.command.impl
{
    public abstract class Command
    {
        public abstract void Execute();
    }

    public class SignalCommandBinding : ICommandBinding
    {
        internal readonly List<Type> commands = new List<Type>();
        internal bool once;
        public ICommandBinding To<T>() { commands.Add(typeof(T)); return this; }
        public ICommandBinding Once() { once = true; return this; }
    }

    // 信号绑定为单例，每次派发新建命令、注入并执行
    public class SignalCommandBinder : ICommandBinder
    {
        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        public ICommandBinding Bind<T>()
        {
            InjectionBinder ib = (InjectionBinder)injectionBinder;
            ib.Bind<T>().ToSingleton();
            BaseSignal signal = (BaseSignal)ib.GetInstance(typeof(T));
            SignalCommandBinding binding = new SignalCommandBinding();
            bool done = false;
            signal.Add(null, args =>
            {
                if (done)
                {
                    return;
                }
                done = binding.once;
                foreach (Type t in binding.commands)
                {
                    Command c = (Command)Activator.CreateInstance(t);
                    ib.Inject(c, signal.types, args);
                    c.Execute();
                }
            });
            return binding;
        }
    }
}

namespace strange.extensions.mediation.api
{
    public interface IMediationBinding
    {
        IMediationBinding To<T>();
    }

    public interface IMediationBinder
    {
        IMediationBinding Bind<T>();
    }
}

namespace strange.extensions.mediation.impl
{
    public class MediationBinding : IMediationBinding
    {
        internal Type mediator;
        public IMediationBinding To<T>() { mediator = typeof(T); return this; }
    }

    public class MediationBinder : IMediationBinder
    {
        readonly Dictionary<Type, MediationBinding> bindings = new Dictionary<Type, MediationBinding>();

        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        public IMediationBinding Bind<T>() { return bindings[typeof(T)] = new MediationBinding(); }

        internal void Register(View view)
        {
            MediationBinding b;
            if (bindings.TryGetValue(view.GetType(), out b))
            {
                view.mediator = (Mediator)view.gameObject.AddComponent(b.mediator);
                ((InjectionBinder)injectionBinder).Inject(view.mediator, new[] { view.GetType() }, new object[] { view });
                view.mediator.OnRegister();
            }
        }
    }

    public class View : MonoBehaviour
    {
        internal Mediator mediator;

        protected virtual void Awake()
        {
            ((MediationBinder)strange.extensions.context.impl.MVCSContext.firstContext.mediationBinder).Register(this);
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDestroy()
        {
            if (mediator != null)
            {
                mediator.OnRemove();
            }
        }
    }

    public class Mediator : MonoBehaviour
    {
        public virtual void OnRegister()
        {
        }

        public virtual void OnRemove()
        {
        }
    }
}

namespace strange.extensions.context.api
{
    [Flags]
    public enum ContextStartupFlags
    {
        AUTOMATIC = 0
    }

    public interface IContext
    {
        IContext Start();
    }
}

namespace strange.extensions.context.impl
{
    public class ContextView : MonoBehaviour
    {
        public IContext context { get; set; }

        protected virtual void OnDestroy()
        {
            if (MVCSContext.firstContext == context)
            {
                MVCSContext.firstContext = null;
            }
        }
    }

    // 构造即自动启动：addCoreComponents，mapBindings，然后启动
    public class MVCSContext : IContext
    {
        internal static MVCSContext firstContext;

        public IInjectionBinder injectionBinder { get; set; }
        public ICommandBinder commandBinder { get; set; }
        public IMediationBinder mediationBinder { get; set; }

        public MVCSContext(MonoBehaviour view) : this(view, ContextStartupFlags.AUTOMATIC)
        {
        }

        public MVCSContext(MonoBehaviour view, ContextStartupFlags flags)
        {
            firstContext = this;
            injectionBinder = new InjectionBinder();
            addCoreComponents();
            Start();
        }

        protected virtual void addCoreComponents()
        {
            injectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
            injectionBinder.Bind<IMediationBinder>().To<MediationBinder>().ToSingleton();
        }

        protected virtual void mapBindings()
        {
        }

        public virtual IContext Start()
        {
            commandBinder = injectionBinder.GetInstance<ICommandBinder>();
            mediationBinder = injectionBinder.GetInstance<IMediationBinder>();
            mapBindings();
            return this;
        }
    }
}
