// Stand-in for the uFrame MVVM framework (global types): view models, controllers, the container
// that injects them, and the scene manager, written from the game's own classes. Not uFrame's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Invert.MVVM;
using Invert.Serialization;
using UnityEngine;

public class ViewModel
{
	/// <summary>Creates the properties (Bind) with no controller.</summary>
	public ViewModel()
	{
		Bind();
	}

	/// <summary>Creates the properties, wires the commands to the controller and, when asked, lets it initialize this model.</summary>
	public ViewModel(Controller controller, bool initialize = true)
	{
		Bind();
		WireCommands(controller);
		if (initialize) controller.Initialize(this);
	}

	public virtual void Bind()
	{
	}

	public virtual void Unbind()
	{
	}

	protected virtual void WireCommands(Controller controller)
	{
	}

	public virtual void Write(ISerializerStream stream)
	{
	}

	public virtual void Read(ISerializerStream stream)
	{
	}

	protected virtual void FillProperties(List<ViewModelPropertyInfo> list)
	{
	}

	protected virtual void FillCommands(List<ViewModelCommandInfo> list)
	{
	}
}

public abstract class Controller
{
	public DependencyContainer Container { get; set; }

	public abstract ViewModel CreateEmpty();

	public virtual ViewModel Create()
	{
		return CreateEmpty();
	}

	public virtual void Initialize(ViewModel viewModel)
	{
	}
}

/// <summary>Holds the scene's controllers and fills the [Inject] properties of each.</summary>
public class DependencyContainer
{
	private readonly List<object> instances = new List<object>();

	public void RegisterController(Controller controller)
	{
		instances.Add(controller);
	}

	public T Resolve<T>() where T : class
	{
		return instances.OfType<T>().FirstOrDefault();
	}

	public void InjectAll()
	{
		foreach (var instance in instances)
		{
			foreach (var property in instance.GetType().GetProperties().Where(p => p.CanWrite && p.GetCustomAttribute<InjectAttribute>() != null))
			{
				var value = instances.FirstOrDefault(property.PropertyType.IsInstanceOfType);
				if (value != null) property.SetValue(instance, value);
			}
		}
	}
}

public static class GameManager
{
	public static DependencyContainer Container { get; set; } = new DependencyContainer();
}

/// <summary>Sets up the scene's container when it wakes, before any view binds.</summary>
public class SceneManager : MonoBehaviour
{
	/// <summary>The view prefabs that InstantiateView copies, one for each view model type.</summary>
	public List<GameObject> ViewPrefabs = new List<GameObject>();

	public DependencyContainer Container
	{
		get { return GameManager.Container; }
	}

	public virtual void Setup()
	{
	}

	public virtual void Initialize()
	{
	}

	private void Awake()
	{
		GameManager.Container = new DependencyContainer();
		Setup();
		Initialize();
	}
}

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class InjectAttribute : Attribute
{
}
