using System.Windows.Forms;

namespace UIControl.Component
{
    /// <summary>
    /// One line of comic information: its title, then its content, e.g. "作  者：Name".
    /// </summary>
    public class InfoLabel : Label
    {
        private readonly string _title;
        private string _content;

        public InfoLabel(string title)
        {
            _title = title;
            AutoEllipsis = true;
            Text = title;
        }

        public string Content
        {
            get { return _content; }
            set
            {
                _content = value;
                Text = _title + value;
            }
        }
    }
}
