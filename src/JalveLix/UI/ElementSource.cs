/*
 * Holds one prefab per element type and looks prefabs up by type. Get<T> scans this class's
 * instance fields by reflection and returns the value of the first one whose declared type is
 * exactly T.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Serialization;

namespace JalveLix.UI
{
    [Serializable]
    public class ElementSource
    {
        [SerializeField] private TitleElement _titleElementPrefab;
        [SerializeField] private LogoElement _logoElementPrefab;
        [SerializeField] private NavBarElement _navBarElementPrefab;
        [SerializeField] private FooterBarElement _footerBarElementPrefab;
        [SerializeField] private CategoryButtonElement _categoryButtonElementPrefab;
        [SerializeField] private ArticleToggleElement _articleToggleElementPrefab;
        [SerializeField] private TextElement _textElementPrefab;
        [SerializeField] private SpaceElement _spaceElementPrefab;

        /// <summary>
        /// Includes non-public fields, since every prefab field is private.
        /// </summary>
        private const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public T Get<T>() where T : BaseElement
        {
            // The match is exact, not by inheritance. Asking for ButtonElement finds no field and
            // yields null, and asking for TitleElement returns the title prefab, never the
            // NavBarElement one.
            var fieldInfo = Array.Find(GetType().GetFields(Flags),
                delegate(FieldInfo field)
                {
                    if (field.FieldType == typeof(T))
                    {
                        return true;
                    }

                    return false;
                });

            return fieldInfo != null ? fieldInfo.GetValue(this) as T : null;
        }
    }
}
