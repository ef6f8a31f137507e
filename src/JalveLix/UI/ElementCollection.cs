/*
 * Serializable list of elements with chainable Add and Remove, plus a Clear that destroys the
 * elements' GameObjects. Add and Remove change only the list, and Clear is the one method that
 * touches scene objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace JalveLix.UI
{
    [Serializable]
    public class ElementCollection
    {
        [SerializeField] private List<BaseElement> _list = new List<BaseElement>();
        public List<BaseElement> List => _list;
        public int Count => _list.Count;

        public ElementCollection Add(BaseElement element)
        {
            _list.Add(element);
            return this;
        }

        public ElementCollection Remove(BaseElement element)
        {
            // Removing an element that is not in the list does nothing. If the same element was
            // added twice, List.Remove drops only the first match.
            if (_list.Contains(element))
            {
                _list.Remove(element);
            }

            return this;
        }

        public void Clear()
        {
            // Unity's null check also skips elements that were already destroyed. Destroy takes
            // effect at the end of the frame, and the list is emptied right after the loop.
            for (var i = 0; i < Count; i++)
            {
                if (_list[i] != null)
                {
                    Object.Destroy(_list[i].gameObject);
                }
            }
            _list.Clear();
        }
    }
}
