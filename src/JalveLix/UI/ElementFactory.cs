/*
 * Creates elements by cloning the prefab that an ElementSource returns for the requested type.
 * Each clone is parented under a container with its local transform reset. Dispose only drops the
 * source reference; after it, both AddElement overloads return null and create nothing. The two
 * overloads differ only in where the new child sits among its siblings.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace JalveLix.UI
{
    public class ElementFactory
    {
        private ElementSource _source;

        public ElementFactory(ElementSource elementSource)
        {
            _source = elementSource;
        }

        public void Dispose()
        {
            _source = null;
        }

        #region Public methods

        /// <summary>
        /// Adds new element at a specific sibling index within container
        /// </summary>
        public T AddElement<T>(Transform container, int sibilingIndex) where T : BaseElement
        {
            if (_source == null)
            {
                return null;
            }


            // T must match a prefab field's type exactly. Otherwise Get returns null, and Unity's
            // Instantiate throws on a null original.
            var element = Object.Instantiate(_source.Get<T>());
            // SetParent keeps world position by default. The local position, scale and rotation
            // are therefore reset afterwards, putting the clone at the container's origin at unit
            // scale.
            element.transform.SetParent(container);
            element.transform.localPosition = Vector3.zero;
            element.transform.localScale = Vector3.one;
            element.transform.localRotation = Quaternion.identity;
            // Places the clone at the given index. For example, 0 puts it first and shifts the
            // existing children down.
            element.transform.SetSiblingIndex(sibilingIndex);

            return element;
        }

        /// <summary>
        /// Adds new element at the end of the container
        /// </summary>
        public T AddElement<T>(Transform container) where T : BaseElement
        {
            if (_source == null)
            {
                return null;
            }


            var element = Object.Instantiate(_source.Get<T>());
            element.transform.SetParent(container);
            element.transform.localPosition = Vector3.zero;
            element.transform.localScale = Vector3.one;
            element.transform.localRotation = Quaternion.identity;
            // SetParent has already added the child as the last sibling, and childCount here
            // includes it.
            element.transform.SetSiblingIndex(container.childCount);

            return element;
        }

        #endregion
    }
}
