/*
 * Opens the help center in the serialized language when OnClick is called.
 */
using UnityEngine;

namespace JalveLix
{
    public class HelpCenterButtonExample : MonoBehaviour
    {
        [SerializeField]
        Language _language;
        public void OnClick()
        {
            SelnoDex.HelpCenter.Open(59138001, _language);
        }
    }
}
