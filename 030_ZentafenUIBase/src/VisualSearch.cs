using System.Windows;
using System.Windows.Media;

namespace Zentafen.UIBase;

/// <summary>
/// Searches the visual tree for elements by type or by the view model they show (DataContext).
/// </summary>
public static class VisualSearch
{
	public static T FindFirstParentOfType<T>(this DependencyObject element) where T : DependencyObject
	{
		for (var current = element; current != null; current = GetParent(current))
		{
			if (current is T found)
				return found;
		}
		return null;
	}

	public static T FindFirstParentWithModelOfType<T>(this DependencyObject element) where T : class
	{
		for (var current = element; current != null; current = GetParent(current))
		{
			if (current is FrameworkElement { DataContext: T model })
				return model;
		}
		return null;
	}

	/// <summary>
	/// Breadth first, so the nearest descendant is found.
	/// </summary>
	public static T FindFirstChildOfType<T>(DependencyObject root) where T : DependencyObject
	{
		return (T)FindFirstChild(root, d => d is T);
	}

	public static FrameworkElement FindFirstChildWithModel(DependencyObject root, object model)
	{
		return (FrameworkElement)FindFirstChild(root, d => d is FrameworkElement fe && fe.DataContext == model && model != null);
	}

	/// <summary>
	/// The first descendant of the type, depth first.
	/// </summary>
	public static T GetVisualChild<T>(this DependencyObject parent) where T : Visual
	{
		if (parent == null)
			return null;
		for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
		{
			var child = VisualTreeHelper.GetChild(parent, i);
			var found = child as T ?? GetVisualChild<T>(child);
			if (found != null)
				return found;
		}
		return null;
	}

	private static DependencyObject FindFirstChild(DependencyObject root, System.Func<DependencyObject, bool> match)
	{
		if (root == null)
			return null;
		var queue = new Queue<DependencyObject>();
		queue.Enqueue(root);
		while (queue.Count > 0)
		{
			var current = queue.Dequeue();
			if (current != root && match(current))
				return current;
			if (current is Visual or System.Windows.Media.Media3D.Visual3D)
			{
				for (int i = 0; i < VisualTreeHelper.GetChildrenCount(current); i++)
					queue.Enqueue(VisualTreeHelper.GetChild(current, i));
			}
		}
		return null;
	}

	private static DependencyObject GetParent(DependencyObject element)
	{
		return element is Visual or System.Windows.Media.Media3D.Visual3D
			? VisualTreeHelper.GetParent(element)
			: LogicalTreeHelper.GetParent(element);
	}
}
