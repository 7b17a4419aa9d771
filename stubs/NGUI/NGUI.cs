// Stand-in for NGUI: the slider that a wrap names and the event listener that the UI hooks into.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
}

public class UISlider : UIProgressBar
{
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public VoidDelegate onDoubleClick;
	public BoolDelegate onPress;

	public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
}
