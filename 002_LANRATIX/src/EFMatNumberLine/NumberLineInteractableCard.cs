/*
 * Makes a number card draggable along a number line. While dragging, the card is kept between the
 * line's left and right borders and cannot go below its top border. On release it either returns
 * to its start position or, in submit mode, rests on the line's top edge and marks the line as
 * dropped on. Callers can replace the begin-drag and drag behavior, or add to the end-drag
 * behavior, through the InitializeOn methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace EFMatNumberLine
{
    public class NumberLineInteractableCard : Card, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] protected Image downArrow;
        [SerializeField] protected Image upArrow;
        protected System.Action OnBeginDragAction { get; set; }
        protected System.Action OnDragAction { get; set; }
        protected System.Action<string> OnEndDragAction { get; set; }

        public bool Dragging { get; protected set; }

        public bool PlacedOnNumberLine { get; set; }

        public bool SubmitModeActive { get; set; }

        public NumberLine NumberLineReference { get; protected set; }

        /// <summary>
        /// This must run before any drag, because the drag handlers use the cached rectTransform
        /// and the number line stored here.
        /// </summary>
        protected void NumberLineCardIntitialize(string value, bool obfuscate, NumberLine numberLineReference,
            CardSize cardSize, bool submitModeActive, Sprite customCardImage = null)
        {
            BaseCardInitialize(value, obfuscate, cardSize, customCardImage);
            rectTransform = GetComponent<RectTransform>();

            SubmitModeActive = submitModeActive;
            NumberLineReference = numberLineReference;
        }

        public virtual void InitializeOnBeginDrag(System.Action onBeginDragAction)
        {
            OnBeginDragAction = onBeginDragAction;
        }

        public virtual void InitializeOnDrag(System.Action onDragAction)
        {
            OnDragAction = onDragAction;
        }

        public virtual void InitializeOnEndDrag(System.Action<string> onEndDragAction)
        {
            OnEndDragAction = onEndDragAction;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            // A begin-drag callback replaces the default behavior entirely, so Dragging stays
            // false and raycasts stay blocked.
            if (OnBeginDragAction != null)
            {
                OnBeginDragAction();
                return;
            }

            Dragging = true;
            // Turning off raycast blocking lets the pointer reach whatever lies under the card
            // while it is being dragged.
            canvasGroup.blocksRaycasts = false;
            downArrow.gameObject.SetActive(true);
            upArrow.gameObject.SetActive(false);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (OnDragAction != null)
            {
                OnDragAction();
                return;
            }

            // Once the line has a drop, the card only slides sideways along the line's top edge.
            // Before that, it moves freely while above the edge and is held at the edge once it
            // reaches it.
            if (NumberLineReference.HasBeenDroppedOn)
            {
                rectTransform.position = new Vector2(rectTransform.position.x + eventData.delta.x,
                    NumberLineReference.GetRectTransformTopBorder());
            }
            else
            {
                if (rectTransform.position.y > NumberLineReference.GetRectTransformTopBorder())
                {
                    rectTransform.position += (Vector3)eventData.delta;
                }
                else
                {
                    rectTransform.position = new Vector2(rectTransform.position.x + eventData.delta.x,
                        NumberLineReference.GetRectTransformTopBorder());
                }
            }

            // The card's horizontal position is clamped to the line's left and right borders.
            if (rectTransform.position.x < NumberLineReference.GetRectTransformLeftBorder())
            {
                rectTransform.position = new Vector2(NumberLineReference.GetRectTransformLeftBorder(),
                    rectTransform.position.y + eventData.delta.y);
            }
            else if (rectTransform.position.x > NumberLineReference.GetRectTransformRightBorder())
            {
                rectTransform.position = new Vector2(NumberLineReference.GetRectTransformRightBorder(),
                    rectTransform.position.y + eventData.delta.y);
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            // Unlike the other two callbacks, the end-drag callback runs in addition to the
            // default handling below, and it receives the card's value as text.
            if (OnEndDragAction != null)
            {
                OnEndDragAction(Value.ToString());
            }

            Dragging = false;
            canvasGroup.blocksRaycasts = true;

            // Without submit mode, the card returns to OriginalPos. With submit mode, it stays at
            // its x position on the line's top edge and HasBeenDroppedOn is set, which
            // NumberLineTask waits for before accepting an answer.
            if (!SubmitModeActive)
            {
                rectTransform.position = OriginalPos;
            }
            else
            {
                rectTransform.position = new Vector2(rectTransform.position.x + eventData.delta.x,
                    NumberLineReference.GetRectTransformTopBorder());
                NumberLineReference.HasBeenDroppedOn = true;
            }
        }
    }
}
