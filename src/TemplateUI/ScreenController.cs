/*
 * Slides a full-size UI screen between the center and positions one rect width or height away.
 * SetTargetPosition turns a ScreenPosition into an anchored offset and can snap there at once; for
 * example, left on an 800-wide rect gives (-800, 0). Update eases the anchored position toward the
 * target each frame. It also recomputes the target with a snap whenever the rect's width changes,
 * so the screen stays aligned after a resize.
 */
using UnityEngine;

namespace TemplateUI
{
	public class ScreenController : MonoBehaviour
	{
		private Vector3 targetPos;

		public string screenName;

		private Transform trans;
		private ScreenPosition currentPos;
		private ScreenPosition oldPos;

		private RectTransform rectTransform;

		public MenuManager manager;

		private float width;

		private void Awake()
		{
			oldPos = ScreenPosition.middle;
			trans = this.transform;
			screenName = gameObject.name;
			rectTransform = GetComponent<RectTransform>();
		}

		private void Start()
		{
			// A zero width, as before layout runs, leaves width at 0, and Update picks up the real
			// width once it differs.
			if(rectTransform.rect.width > 0)
				width = rectTransform.rect.width;
		}

		void Update()
		{
			// oldPos follows currentPos and is the position that a width change re-targets.
			if (oldPos != currentPos)
			{
				oldPos = currentPos;
			}

			if(rectTransform.rect.width != width)
			{
				width = rectTransform.rect.width;
				SetTargetPosition(oldPos, true);
			}

			if (trans.position != targetPos)
			{
				rectTransform.anchoredPosition = Vector2.Lerp(rectTransform.anchoredPosition, targetPos, Time.deltaTime * 10.0f);
			}
		}

		public void SetTargetPosition(ScreenPosition newPos, bool snap = false)
		{
			currentPos = newPos;
			targetPos = ScreenPosToWorldPos(newPos);
			
			if (snap)
			{
				rectTransform.anchoredPosition = targetPos;
			}
		}

		public void SnapToTargetPosition()
		{
			rectTransform.anchoredPosition = targetPos;
		}

		private Vector3 ScreenPosToWorldPos(ScreenPosition pos)
		{
			switch (pos)
			{
				case ScreenPosition.left:
					return new Vector3(-rectTransform.rect.width, 0, 0);
				case ScreenPosition.middle:
					return new Vector3(0, 0, 0);
				case ScreenPosition.right:
					return new Vector3(rectTransform.rect.width, 0, 0);

				case ScreenPosition.up:
					return new Vector3(0, rectTransform.rect.height, 0);
				case ScreenPosition.down:
					return new Vector3(0, -rectTransform.rect.height, 0);

				default:
					return Vector3.zero;
			}
		}
	}
}
