using System;
using JalveLix;
using JalveLix.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Example.ExampleScene;

namespace Example
{
    /// <summary>
    /// The player hub's part of the example scene: SelnoDex with its container, the help center, terms and
    /// data-management wrappers, the navigation and the element prefabs, the three example buttons and the FPS display.
    /// </summary>
    public static class HubScene
    {
        public static void Build(Transform prefabs)
        {
            var hub = new GameObject("SelnoDex", typeof(RectTransform), typeof(PrivacyManager), typeof(SelnoDex));
            var privacy = hub.GetComponent<PrivacyManager>();
            var eventSystem = UI("SelnoDexEventSystem", hub.transform, typeof(EventSystem));
            var container = Off(UI("SelnoDexContainer", hub.transform, typeof(Canvas), typeof(CanvasScaler), typeof(OrientationManager)));
            ((RectTransform)container.transform).sizeDelta = new Vector2(Screen.width, Screen.height);

            // help center
            var helpCenter = Off(UI("HelpCenter", container.transform, typeof(HelpCenterWrapper)));
            var navigation = UI("Navigation", helpCenter.transform, typeof(NavigationController));
            var navBar = Element<NavBarElement>("NavBar", navigation.transform);
            Set(navBar, "_backButton", Element<GenericButton>("BackButton", navBar.transform), "_doneButton", Element<GenericButton>("DoneButton", navBar.transform));
            var preloader = Element<PreloaderElement>("Preloader", navigation.transform);
            Set(preloader, "_loadingTextField", Label("PreloaderText", preloader.transform, ""));
            var footer = Element<FooterBarElement>("Footer", navigation.transform);
            var social = Element<SocialBarElement>("Social", footer.transform);
            Set(social, "_twitterButton", Element<GenericButton>("Twitter", social.transform), "_facebookButton", Element<GenericButton>("Facebook", social.transform),
                "_websiteButton", Element<GenericButton>("Website", social.transform));
            Set(footer, "_titleText", Element<TitleElement>("FooterTitle", footer.transform), "_bodyText", Element<TextElement>("FooterText", footer.transform),
                "_socialBar", social, "_contactButton", Element<ContactButtonElement>("Contact", footer.transform));
            Set(navigation.GetComponent<NavigationController>(), "_navBar", navBar, "_footerBar", footer,
                "_contentSizeFitter", navigation.GetComponent<ContentSizeFitter>(), "_preloaderElement", preloader);

            var source = new ElementSource();
            var articleToggle = Element<ArticleToggleElement>("Article", prefabs);
            Set(articleToggle, "_activeIconSprite", Art("Open"), "_inactiveIconSprite", Art("Closed"));
            Set(source, "_titleElementPrefab", Element<TitleElement>("Title", prefabs), "_categoryButtonElementPrefab", Element<CategoryButtonElement>("Category", prefabs),
                "_articleToggleElementPrefab", articleToggle, "_textElementPrefab", Element<TextElement>("ArticleText", prefabs));
            Set(helpCenter.GetComponent<HelpCenterWrapper>(), "_navigation", navigation.GetComponent<NavigationController>(), "_elementSource", source);

            // terms of service
            var terms = Off(UI("Terms", container.transform, typeof(TermsWrapper)));
            Set(terms.GetComponent<TermsWrapper>(), "_title", Element<TitleElement>("TermsTitle", terms.transform), "_description", Element<TextElement>("TermsText", terms.transform),
                "_openTermsButton", Element<GenericButton>("TermsPage", terms.transform), "_acceptTermsButton", Element<GenericButton>("TermsAccept", terms.transform),
                "_privacyManager", privacy);

            // data management, with its views saved active under the inactive wrapper
            var data = Off(UI("DataManagement", container.transform, typeof(DataManagementWrapper)));
            var requestView = UI("RequestDataView", data.transform, typeof(RequestDataView));
            var email = Element<InputTextElement>("Email", requestView.transform);
            var field = email.gameObject.AddComponent<InputField>();
            field.textComponent = Label("EmailText", email.transform, "");
            Set(email, "_inputField", field);
            Set(requestView.GetComponent<RequestDataView>(), "PrivacyManager", privacy,
                "_title", Element<TitleElement>("RequestTitle", requestView.transform), "_description", Element<TextElement>("RequestText", requestView.transform),
                "_status", Element<TextElement>("RequestStatus", requestView.transform), "_closeViewButton", Element<GenericButton>("RequestClose", requestView.transform),
                "_emailInput", email, "_sendEmailButton", Element<GenericButton>("RequestSend", requestView.transform));
            var confirmView = UI("RemoveDataConfirmationView", data.transform, typeof(RemoveDataConfirmationView));
            Set(confirmView.GetComponent<RemoveDataConfirmationView>(), "PrivacyManager", privacy,
                "_title", Element<TitleElement>("ConfirmTitle", confirmView.transform), "_description", Element<TextElement>("ConfirmText", confirmView.transform),
                "_closeViewButton", Element<GenericButton>("ConfirmClose", confirmView.transform), "_confirmButton", Element<GenericButton>("ConfirmRemove", confirmView.transform),
                "_cancelButton", Element<GenericButton>("ConfirmCancel", confirmView.transform));
            var removeView = UI("RemoveDataView", data.transform, typeof(RemoveDataView));
            Set(removeView.GetComponent<RemoveDataView>(), "PrivacyManager", privacy,
                "_title", Element<TitleElement>("RemoveTitle", removeView.transform), "_description", Element<TextElement>("RemoveText", removeView.transform),
                "_status", Element<TextElement>("RemoveStatus", removeView.transform), "_closeViewButton", Element<GenericButton>("RemoveClose", removeView.transform),
                "_removeDataButton", Element<GenericButton>("RemoveData", removeView.transform), "_cancelRemoveDataButton", Element<GenericButton>("RemoveCancel", removeView.transform),
                "_removeDataConfirmationView", confirmView.GetComponent<RemoveDataConfirmationView>());
            Set(data.GetComponent<DataManagementWrapper>(), "_title", Element<TitleElement>("DataTitle", data.transform), "_description", Element<TextElement>("DataText", data.transform),
                "_requestDataButton", Element<GenericButton>("OpenRequestData", data.transform), "_removeDataButton", Element<GenericButton>("OpenRemoveData", data.transform),
                "_closeWrapperButton", Element<GenericButton>("DataClose", data.transform),
                "_requestDataView", requestView.GetComponent<RequestDataView>(), "_removeDataView", removeView.GetComponent<RemoveDataView>());

            Set(hub.GetComponent<SelnoDex>(), "_container", container, "_eventSystem", eventSystem.GetComponent<EventSystem>(),
                "_containerCanvasScaler", container.GetComponent<CanvasScaler>(), "_orientationManager", container.GetComponent<OrientationManager>(),
                "_privacyManager", privacy, "_helpCenter", helpCenter.GetComponent<HelpCenterWrapper>(), "_terms", terms.GetComponent<TermsWrapper>(),
                "_dataManagement", data.GetComponent<DataManagementWrapper>());

            // the example buttons and the FPS display
            var canvas = new GameObject("HubCanvas", typeof(RectTransform), typeof(Canvas)).transform;
            HelpButton("HelpCenterButton", canvas, "HELP", Language.EN_US);
            HelpButton("HelpCenterButtonDE", canvas, "HILFE", Language.DE);
            TestButton("TermsButton", canvas, "TERMS", "Terms");
            TestButton("DataManagementButton", canvas, "MY DATA", "DataManagement");
            var fps = UI("Fps", canvas, typeof(FpsDisplay));
            Set(fps.GetComponent<FpsDisplay>(), "m_textField", Label("FpsText", fps.transform, ""));
        }

        /// <summary>An element as its prefab has it: its background, layout, text field and button parts.</summary>
        static T Element<T>(string name, Transform parent) where T : BaseElement
        {
            var element = UI(name, parent, typeof(T)).GetComponent<T>();
            Set(element, "_layoutElement", element.GetComponent<LayoutElement>(), "_background", element.GetComponent<Image>());
            if (element is TextElement)
            {
                Set(element, "_textField", Label(name + "Label", element.transform, ""));
            }
            if (element is ButtonElement)
            {
                Set(element, "_button", element.GetComponent<Button>(), "_buttonIcon", Picture(name + "Icon", element.transform, Art(name)),
                    "_actionIcon", Picture(name + "Action", element.transform, null));
            }
            return element;
        }

        static void HelpButton(string name, Transform parent, string label, Language language)
        {
            var example = Button(name, parent, label, null).AddComponent<HelpCenterButtonExample>();
            Set(example, "_language", language);
            example.GetComponent<Button>().onClick.AddListener(example.OnClick);
        }

        static void TestButton(string name, Transform parent, string label, string view)
        {
            var example = Button(name, parent, label, null).AddComponent<DataManagementTestButton>();
            var field = typeof(DataManagementTestButton).GetField("_view", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            Set(example, "_language", Language.EN_US, "_view", Enum.Parse(field.FieldType, view));
            example.GetComponent<Button>().onClick.AddListener(example.OnClick);
        }
    }
}
