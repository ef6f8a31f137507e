/*
 * Base for views that load content of type T for their current Model and build themselves from it.
 * Show requests only when CacheId differs from Model.Id. A subclass starts the request in
 * PerformRequest and routes the result to OnContentReceived or OnContentError, which forward to
 * ReceivedContent or ReceivedError around the shared preloader.
 */
using System;
using UnityEngine;

namespace JalveLix
{
    public abstract class ApiViewController<T> : ViewController, ICacheableContent<T>
    {
        public long CacheId { get; set; }

        public virtual void RequestContent()
        {
            SelnoDex.HelpCenter.Navigation.ShowPreloader(Model.Name);
            PerformRequest();
        }

        public virtual void OnContentReceived(IFuture<T> response)
        {
            ReceivedContent(response.Value);
            SelnoDex.HelpCenter.Navigation.HidePreloader();
        }

        public virtual void OnContentError(IFuture<T> response)
        {
	        SelnoDex.HelpCenter.Navigation.ShowPreloader(PreloaderElement.PreloaderState.Error);
            ReceivedError(response.Error);
        }

        public virtual bool IsContentCached()
        {
            // CacheId starts at 0, so a model whose Id is 0 counts as already loaded.
            return CacheId == Model.Id;
        }

        public override void Show()
        {
            if (!IsContentCached())
            {
                RequestContent();
            }

            base.Show();
        }

        protected abstract void PerformRequest();
        protected abstract void ReceivedContent(T content);
        protected abstract void ReceivedError(Exception error);
    }
}
