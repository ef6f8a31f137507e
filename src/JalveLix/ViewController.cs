/*
 * Base class for a help center view. On Awake it pins its RectTransform to the parent's top edge
 * and configures the required vertical layout. It raises show and hide events around activation:
 * Show and Hide fire the Will events before toggling the GameObject, while OnEnable and OnDisable
 * raise Shown and Hidden. Showing an inactive view therefore raises OnWillShow first and then
 * OnShown.
 */
using System;
using JalveLix;
using UnityEngine;
using UnityEngine.UI;

namespace JalveLix
{
	[RequireComponent(typeof(VerticalLayoutGroup))]
	public class ViewController : MonoBehaviour
	{
		private ElementCollection _collection;
		private ElementFactory _factory;
		private RectTransform _rectTransform;
		private VerticalLayoutGroup _layoutGroup;
		
		public event Action OnWillShow;
		public event Action OnShown;
		public event Action OnWillHide;
		public event Action OnHidden;
		
		public ElementCollection Collection
		{
			get { return _collection ?? (_collection = new ElementCollection()); }
		}
		
		public ElementFactory Factory
		{
			// Created lazily from the HelpCenter wrapper's element source, so the SelnoDex
			// instance must exist at first access.
			get { return _factory ?? (_factory = new ElementFactory(SelnoDex.HelpCenter.ElementSource)); }
		}	
		
		public IViewModel Model { get; set; }

		private void Awake()
		{
			// Runs before the setup below, so overrides see the RectTransform and layout group
			// still unconfigured.
			OnAwake();

			_rectTransform = GetComponent<RectTransform>();
			_rectTransform.anchorMin = new Vector2(0, 1);
			_rectTransform.anchorMax = new Vector2(1, 1);
			_rectTransform.pivot = new Vector2(0, 1);
			_rectTransform.anchoredPosition = Vector2.zero;
			_rectTransform.sizeDelta = Vector2.zero;

			_layoutGroup = GetComponent<VerticalLayoutGroup>();
			_layoutGroup.childForceExpandHeight = false;
			_layoutGroup.childForceExpandWidth = true;
			_layoutGroup.childAlignment = TextAnchor.UpperLeft;
		}
		
		protected virtual void OnAwake() {}

		/// <summary>
		/// Subclasses overriding this, OnEnable or OnDisable call the base version to keep the
		/// cleanup and events.
		/// </summary>
		protected virtual void OnDestroy()
		{
			if (_factory != null)
				_factory.Dispose();
			
			if (_collection != null)
				_collection.Clear();
		}
		
		protected virtual void OnEnable()
		{
			TriggerOnShown();
		}
		
		protected virtual void OnDisable()
		{
			TriggerOnHidden();
		}
		
		public virtual void Show() 
		{
			// Model must be set before Show, because its Name forms the event label.
			SelnoDex.TriggerEvent(new SelnoDexEventArgs(String.Format("View_{0}", Model.Name), SelnoDexEventType.Interaction));
			
			TriggerOnWillShow();
			gameObject.SetActive(true);
		}
		
		public virtual void Hide()
		{
			SelnoDex.HelpCenter.Navigation.HidePreloader();
			
			TriggerOnWillHide();
			gameObject.SetActive(false);
		}
		
		protected void TriggerOnWillShow()
		{
			if (OnWillShow != null)
				OnWillShow();
		}

		protected void TriggerOnWillHide()
		{
			if (OnWillHide != null)
				OnWillHide();
		}
		
		protected void TriggerOnShown()
		{
			if (OnShown != null)
				OnShown();
		}
		
		protected void TriggerOnHidden()
		{
			if (OnHidden != null)
				OnHidden();
		}
	}
}
