/*
 * Holds mail attachments in a CollectionBase list with a typed indexer, plus a subclass that
 * accepts only inline images.
 */
using System;
using System.Collections;

namespace EVNOTRA.Email
{
	/// <summary>
	/// 附件集合类
	/// </summary>
    public class AttachmentCollection:CollectionBase
	{
		public void Add(Attachment attachment)
		{
			this.InnerList.Add(attachment);
		}
        public Attachment this[int index]
        {
            get
            {
                return (Attachment)this.InnerList[index];
            }
            set
            {
                this.InnerList[index] = value;
            }
        }
	}
    public class RelatedImageCollection : AttachmentCollection
    {
        /// <summary>
        /// This hides the base Add only when the call is made through a RelatedImageCollection
        /// reference.
        /// </summary>
        new public void Add(Attachment attachment)
        {
            // Attachments with no ContentId, or whose lower-cased type is not gif, jpeg or png,
            // are dropped without any error.
            if (attachment.ContentId == null || attachment.ContentId == string.Empty) return;
            if (attachment.ContentType.ToLower() == "image/gif" || attachment.ContentType.ToLower() == "image/jpeg" || attachment.ContentType.ToLower() == "image/png")
                this.InnerList.Add(attachment);
        }
    }
}
