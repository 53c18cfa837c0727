/*
 * Shows a fixed title followed by content, and only the content part is clickable. A click hands
 * Link to the system's browser through UriHelper.GoTo.
 */
using System;
using System.Windows.Forms;
using Utilities;

namespace UIControl.Component
{
    /// <summary>
    /// One line of comic information whose content is a link: clicking it opens Link in the
    /// system's browser.
    /// </summary>
    public class InfoLinkLabel : LinkLabel
    {
        private readonly string _title;
        private string _content;

        public InfoLinkLabel(string title)
        {
            _title = title;
            AutoEllipsis = true;
            Text = title;
            // The link area stays empty until Content is set, so the title alone is not clickable.
            LinkArea = new LinkArea(0, 0);
        }

        public string Content
        {
            get { return _content; }
            set
            {
                _content = value;
                Text = _title + value;
                // The link starts just after the title. For example, a 3-character title with
                // content "abc" gives the area (3, 3). Null or empty content gives length 0.
                LinkArea = new LinkArea(_title.Length, string.IsNullOrEmpty(value) ? 0 : value.Length);
            }
        }

        public Uri Link { get; set; }

        protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
        {
            base.OnLinkClicked(e);
            if (Link != null) UriHelper.GoTo(Link.AbsoluteUri);
        }
    }
}
