// Stand-in for the uFrame MVVM framework (Invert.MVVM): observable properties, collections and
// commands, written from the game's view models and views. Not uFrame's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Invert.MVVM
{
	/// <summary>A view model property; setting a different value tells those listening.</summary>
	public class P<T>
	{
		private T _value;

		public P(ViewModel owner, string propertyName)
		{
		}

		public event Action<T> ValueChanged;

		public T Value
		{
			get { return _value; }
			set
			{
				if (EqualityComparer<T>.Default.Equals(_value, value)) return;
				_value = value;
				ValueChanged?.Invoke(value);
			}
		}
	}

	/// <summary>
	/// A collection of view models. Each change is reported with both OldItems and NewItems set
	/// (empty when nothing left or came), so it is reported as a Replace.
	/// </summary>
	public class ModelCollection<T> : IEnumerable<T>
	{
		private readonly List<T> items = new List<T>();

		public ModelCollection(ViewModel owner, string propertyName)
		{
		}

		public event Action<NotifyCollectionChangedEventArgs> CollectionChanged;

		public void Add(T item)
		{
			AddRange(new[] { item });
		}

		public void AddRange(IEnumerable<T> added)
		{
			var list = added.ToList();
			items.AddRange(list);
			Changed(list, new List<T>());
		}

		public bool Remove(T item)
		{
			if (!items.Remove(item)) return false;
			Changed(new List<T>(), new List<T> { item });
			return true;
		}

		public void Clear()
		{
			var removed = items.ToList();
			items.Clear();
			Changed(new List<T>(), removed);
		}

		private void Changed(IList added, IList removed)
		{
			CollectionChanged?.Invoke(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, added, removed));
		}

		public IEnumerator<T> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public abstract class Command
	{
		/// <summary>Raised after the command's handler has run.</summary>
		public event Action Executed;

		public abstract void Execute(object argument);

		protected void OnExecuted()
		{
			Executed?.Invoke();
		}
	}

	/// <summary>Runs its handler with the view model that owns it; the argument is not used.</summary>
	public class CommandWithSender<TSender> : Command
	{
		private readonly Action<TSender> handler;

		private readonly TSender sender;

		public CommandWithSender(TSender sender, Action<TSender> handler)
		{
			this.sender = sender;
			this.handler = handler;
		}

		public override void Execute(object argument)
		{
			handler(sender);
			OnExecuted();
		}
	}

	public class CommandWithSenderAndArgument<TSender, TArgument> : Command
	{
		private readonly Action<TSender, TArgument> handler;

		private readonly TSender sender;

		public CommandWithSenderAndArgument(TSender sender, Action<TSender, TArgument> handler)
		{
			this.sender = sender;
			this.handler = handler;
		}

		public override void Execute(object argument)
		{
			handler(sender, (TArgument)argument);
			OnExecuted();
		}
	}

	public class ViewModelPropertyInfo
	{
		public ViewModelPropertyInfo(object property, bool isCollection, bool isViewModel, bool isEnum, bool isComputed)
		{
		}
	}

	public class ViewModelCommandInfo
	{
		public ViewModelCommandInfo(string name, Command command)
		{
		}

		public Type ParameterType { get; set; }
	}
}
