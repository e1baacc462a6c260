using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using Random = UnityEngine.Random;


/// <summary>
/// Simple text transition for using with a Button
///
/// Use it on a EventSystem object with a scene GUI Raycaster component
/// Add a Button, select a transition type of none, add this component to the Button
///
/// Toggles a text color change on mouse over events
/// </summary>
/// <example>
/// Add this component to a Text element with a Button element in hierarchy
/// </example>
namespace ExitGames.UtilityScripts
{
	/// <summary>
	/// The colour changes only on pointer enter and exit. Until the first exit, the Text keeps the
	/// colour it already had.
	/// </summary>
	[RequireComponent(typeof(Text))]
	public class TextButtonTransition : MonoBehaviour ,IPointerEnterHandler, IPointerExitHandler
	{
		private Text _text;

		public Color NormalColor = Color.white;
		public Color HoverColor = Color.black;

		public void Awake()
		{
			// This is cached once; RequireComponent guarantees a Text on this object.
			_text = GetComponent<Text>();
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			_text.color = HoverColor;
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			_text.color = NormalColor;
		}
	}
}
