/*
 * Opens either the terms screen or the data-management screen, chosen by a serialized enum, in a
 * serialized language.
 */
using UnityEngine;

namespace JalveLix
{
    public class DataManagementTestButton : MonoBehaviour
    {
        enum PrivacyView
        {
            Terms,
            DataManagement
        }

        [SerializeField]
        Language _language;
        
        [SerializeField]
        PrivacyView _view;
        
        public void OnClick()
        {
            // Both branches pass the same fixed numeric argument; only the opened screen differs.
            switch (_view)
            {
                case PrivacyView.Terms:
                    SelnoDex.TermsOfService.Open(59138001, _language);
                    break;
                
                case PrivacyView.DataManagement:
                    SelnoDex.DataManagement.Open(59138001, _language);
                    break;
            }
        }
    }
}
