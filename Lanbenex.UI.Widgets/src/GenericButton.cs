using UnityEngine;

namespace Lanbenex.UI.Widgets;

/// <summary>
/// Base of the widget buttons; derived buttons extend Start and Update.
/// </summary>
public class GenericButton : MonoBehaviour
{
	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
	}
}
