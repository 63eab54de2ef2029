// Stand-in for Microsoft.SharePoint's item event receiver: the host raises an event by calling the
// receiver's method with the web URL and the item's web-relative URLs before and after the change.
namespace Microsoft.SharePoint
{
    /// <summary>
    /// Holds only the web URL and the two item URLs; SharePoint's SPItemEventProperties also
    /// carries the list, the list item and the before and after field values.
    /// </summary>
    public class SPItemEventProperties
    {
        public SPItemEventProperties(string webUrl, string beforeUrl, string afterUrl)
        {
            WebUrl = webUrl;
            BeforeUrl = beforeUrl;
            AfterUrl = afterUrl;
        }

        public string WebUrl { get; private set; }

        public string BeforeUrl { get; private set; }

        public string AfterUrl { get; private set; }
    }

    public class SPItemEventReceiver
    {
        public virtual void ItemAdded(SPItemEventProperties properties) { }
        public virtual void ItemAdding(SPItemEventProperties properties) { }
        public virtual void ItemAttachmentAdded(SPItemEventProperties properties) { }
        public virtual void ItemAttachmentAdding(SPItemEventProperties properties) { }
        public virtual void ItemAttachmentDeleted(SPItemEventProperties properties) { }
        public virtual void ItemAttachmentDeleting(SPItemEventProperties properties) { }
        public virtual void ItemCheckedIn(SPItemEventProperties properties) { }
        public virtual void ItemCheckedOut(SPItemEventProperties properties) { }
        public virtual void ItemCheckingIn(SPItemEventProperties properties) { }
        public virtual void ItemCheckingOut(SPItemEventProperties properties) { }
        public virtual void ItemDeleted(SPItemEventProperties properties) { }
        public virtual void ItemDeleting(SPItemEventProperties properties) { }
        public virtual void ItemFileConverted(SPItemEventProperties properties) { }
        public virtual void ItemFileMoved(SPItemEventProperties properties) { }
        public virtual void ItemFileMoving(SPItemEventProperties properties) { }
        public virtual void ItemUncheckedOut(SPItemEventProperties properties) { }
        public virtual void ItemUncheckingOut(SPItemEventProperties properties) { }
        public virtual void ItemUpdated(SPItemEventProperties properties) { }
        public virtual void ItemUpdating(SPItemEventProperties properties) { }
    }
}
