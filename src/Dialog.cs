/*
 * Base dialog component that shows and hides a box object, optionally playing an Animator state
 * named after the chosen animation enum value. Show clears blocksRaycasts on HomeManager's canvas
 * group and activates the box. Close restores blocksRaycasts and either deactivates the box at
 * once or leaves it up for its close animation. Clicking raises the dialog above its siblings.
 */
using UnityEngine;
using UnityEngine.Events;

public class Dialog : MonoBehaviour
{
	public Animator dialogAnim;

	//Animator and object box
	public RuntimeAnimatorController RuntimeAnimatorController;
	public GameObject DialogBox;

	public eShowAnimation ShowAnimation = eShowAnimation.None;
	public eCloseAnimation CloseAnimation = eCloseAnimation.None;

	public bool FocusOnClick = true;

	[SerializeField]
	public Dialog_Event Event_OnShow;
	[SerializeField]
	public Dialog_Event Event_OnClose;

	public static Dialog Instance
	{
		get;
		private set;
	}

	private bool closing = false;

	public bool _isVisible = false;
	public bool isVisible
	{
		get { return _isVisible; }
		protected set { _isVisible = value; }
	}

	protected RectTransform _RectTransform;
	public RectTransform RectTransform
	{
		get
		{
			if (_RectTransform == null)
			{
				// The cast yields null when the transform is not a RectTransform, and the lookup
				// is then retried on each access.
				_RectTransform = transform as RectTransform;
			}
			return _RectTransform;
		}
	}

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		else
		{
			// A second Dialog waking up destroys the earlier instance's whole GameObject, so only
			// the latest one remains as Instance.
			DestroyImmediate(Instance.gameObject);
			Instance = this;
			return;
		}
	}

	private void Start()
	{
		// The Animator is read from DialogBox, not from this object.
		dialogAnim = DialogBox.GetComponent<Animator>();
	}

	public void OnMouseDown()
	{
		//Return if dialog is in closing animation
		if (closing)
		{
			return;
		}

		//On focus
		if (FocusOnClick)
		{
			Focus();
		}
	}

	public void Focus()
	{
		RectTransform.SetAsLastSibling();
	}
	public class Dialog_Event : UnityEvent<Dialog> { }
	public virtual void Close() {
		isVisible = false;
		if (CloseAnimation != eCloseAnimation.None)
		{
			// The dialog stays active during the close animation, and clicks are ignored while
			// closing is set, until the next Show.
			closing = true;
			PlayAnimation(CloseAnimation.ToString());
		}
		else
		{
			DialogBox.gameObject.SetActive(false);
		}
		HomeManager.Instance.canvasGroup.blocksRaycasts = true;
	}

	public virtual void Show()
	{
		HomeManager.Instance.canvasGroup.blocksRaycasts = false;
		isVisible = true;
		closing = false;
		DialogBox.gameObject.SetActive(true);
		if (ShowAnimation != eShowAnimation.None)
		{
			PlayAnimation(ShowAnimation.ToString());
		}
	}

	private void PlayAnimation(string animationName)
	{
		if (RuntimeAnimatorController == null)
			return;
		// Enum member names double as state names on layer 0, so they must match the controller's
		// states.
		dialogAnim.Play(animationName, 0);
	}
}
