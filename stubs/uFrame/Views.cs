// Stand-in for the uFrame MVVM framework (views): the view base, its bindings and the editor
// attributes the generated views carry, written from the game's views. Not uFrame's code.
using System;
using System.Collections.Generic;
using System.Linq;
using Invert.MVVM;
using Invert.UFrame.MVVM;
using UnityEngine;

/// <summary>A MonoBehaviour bound to one view model; it binds once at Start.</summary>
public abstract class ViewBase : MonoBehaviour
{
	internal readonly List<Action> Unbinds = new List<Action>();
	private bool bound;

	public abstract Type ViewModelType { get; }

	public ViewModel ViewModelObject { get; set; }

	public abstract ViewModel CreateModel();

	/// <summary>The controller's new model, given this view's starting values.</summary>
	protected ViewModel RequestViewModel(Controller controller)
	{
		var viewModel = controller.Create();
		InitializeViewModel(viewModel);
		return viewModel;
	}

	protected abstract void InitializeViewModel(ViewModel viewModel);

	public virtual void Bind()
	{
	}

	public void ExecuteCommand(Command command)
	{
		command.Execute(null);
	}

	public void ExecuteCommand(Command command, object argument)
	{
		command.Execute(argument);
	}

	/// <summary>A copy of the scene's view prefab for the model's type, bound to that model.</summary>
	public ViewBase InstantiateView(ViewModel model)
	{
		var prefab = FindObjectOfType<SceneManager>().ViewPrefabs.First(p => p.GetComponent<ViewBase>().ViewModelType == model.GetType());
		var view = Instantiate(prefab).GetComponent<ViewBase>();
		view.ViewModelObject = model;
		return view;
	}

	public virtual void Awake()
	{
	}

	public virtual void Update()
	{
	}

	private void Start()
	{
		if (bound) return;
		bound = true;
		if (ViewModelObject == null) ViewModelObject = CreateModel();
		Bind();
	}

	private void OnDestroy()
	{
		foreach (var unbind in Unbinds) unbind();
		Unbinds.Clear();
	}
}

public static class ViewExtensions
{
	public static bool IsView<T>(this GameObject gameObject) where T : ViewBase
	{
		return gameObject.GetComponent<T>() != null;
	}
}

namespace Invert.UFrame.MVVM
{
	public static class ViewBindings
	{
		/// <summary>Calls the handler with the current value, then with each new one, while the view lives.</summary>
		public static void BindProperty<T>(ViewBase view, P<T> property, Action<T> handler, bool onlyWhenChanged = true)
		{
			handler(property.Value);
			property.ValueChanged += handler;
			view.Unbinds.Add(() => property.ValueChanged -= handler);
		}

		/// <summary>Calls the handler each time the command has run.</summary>
		public static void BindCommandExecuted(ViewBase view, Command command, Action handler)
		{
			command.Executed += handler;
			view.Unbinds.Add(() => command.Executed -= handler);
		}

		/// <summary>
		/// Makes a view under parent for each model in the collection and each one added, and hands
		/// removed the view of each model that leaves. Views already in the scene are not looked for.
		/// </summary>
		public static void BindToViewCollection<T>(ViewBase view, ModelCollection<T> collection, Func<ViewModel, ViewBase> createView,
			Action<ViewBase> added, Action<ViewBase> removed, Transform parent, bool viewFirst) where T : ViewModel
		{
			var views = new Dictionary<T, ViewBase>();
			Action<IEnumerable<T>> add = models =>
			{
				foreach (var model in models)
				{
					var made = createView(model);
					made.transform.parent = parent;
					views[model] = made;
					added(made);
				}
			};
			Action<System.Collections.Specialized.NotifyCollectionChangedEventArgs> changed = args =>
			{
				foreach (var model in args.OldItems.OfType<T>().Where(views.ContainsKey).ToList())
				{
					var gone = views[model];
					views.Remove(model);
					removed(gone);
				}
				add(args.NewItems.OfType<T>());
			};
			add(collection.ToList());
			collection.CollectionChanged += changed;
			view.Unbinds.Add(() => collection.CollectionChanged -= changed);
		}

		public static T EnsureComponent<T>(GameObject gameObject) where T : Component, new()
		{
			return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class UFGroup : Attribute
	{
		public UFGroup(string name)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class UFToggleGroup : Attribute
	{
		public UFToggleGroup(string name)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class UFRequireInstanceMethod : Attribute
	{
		public UFRequireInstanceMethod(string methodName)
		{
		}
	}
}

namespace Invert.UFrame.MVVM.VisualStates
{
	/// <summary>A component that acts through the view on its game object.</summary>
	public class ViewComponent : MonoBehaviour
	{
		public ViewBase View
		{
			get { return GetComponent<ViewBase>(); }
		}
	}
}

namespace Invert.Common
{
	[AttributeUsage(AttributeTargets.Class)]
	public class DiagramInfo : Attribute
	{
		public DiagramInfo(string diagramName)
		{
		}
	}
}
