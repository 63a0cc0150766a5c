using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers the scene builders use to make objects, labels and buttons.
/// </summary>
public static class Build
{
	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent)
		{
			go.transform.SetParent(parent, false);
		}
		if (!active)
		{
			go.SetActive(false);
		}
		return go;
	}

	public static GameObject Obj(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = Obj(name, parent);
		go.transform.localPosition = localPosition;
		return go;
	}

	public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	public static Text Label(Transform parent, string name, string text = "")
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>
	/// A button with its image, animator and caption; the actions are what a scene wires to its
	/// click.
	/// </summary>
	public static Button Btn(Transform parent, string name, params UnityAction[] onClick)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<Image>();
		go.AddComponent<Animator>();
		Button button = go.AddComponent<Button>();
		Label(go.transform, "Caption", name.Replace("Button", string.Empty));
		foreach (UnityAction action in onClick)
		{
			button.onClick.AddListener(action);
		}
		return button;
	}

	/// <summary>
	/// An inactive popup with a text per line and a close button.
	/// </summary>
	public static GameObject Popup(Transform parent, string name, params string[] lines)
	{
		GameObject popup = Obj(name, parent, false);
		for (int i = 0; i < lines.Length; i++)
		{
			Label(popup.transform, "Line" + (i + 1), lines[i]);
		}
		Btn(popup.transform, name + "CloseButton", () => popup.SetActive(false));
		return popup;
	}

	public static BoxCollider Box(GameObject go, Vector3 size, bool isTrigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = isTrigger;
		return box;
	}

	public static AnimationClip Clip(float length)
	{
		AnimationClip clip = new AnimationClip();
		clip.length = length;
		return clip;
	}

	/// <summary>
	/// Gives every public field still empty that only needs some object of its type a new child
	/// named after the field.
	/// </summary>
	public static void Fill(Component component)
	{
		Fill(component, component.transform);
	}

	public static void Fill(Component component, Transform parent)
	{
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.GetValue(component) as UnityEngine.Object != null)
			{
				continue;
			}

			Type type = field.FieldType;
			if (type == typeof(GameObject))
			{
				field.SetValue(component, Obj(field.Name, parent));
			}
			else if (type == typeof(Transform))
			{
				field.SetValue(component, Obj(field.Name, parent).transform);
			}
			else if (typeof(Component).IsAssignableFrom(type))
			{
				field.SetValue(component, Obj(field.Name, parent).AddComponent(type));
			}
			else if (type == typeof(AnimationClip))
			{
				field.SetValue(component, Clip(1f));
			}
			else if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.IsAbstract)
			{
				field.SetValue(component, Activator.CreateInstance(type));
			}
		}
	}
}
