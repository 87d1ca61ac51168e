/*
 * Holds one URL rewrite rule taken from an XML node: the inner text of its LookFor and SendTo
 * child elements, kept as settable strings.
 */
using System.Xml;

namespace EVNOTRA.HTTP
{
    public class RewriterRuleEntity
    {
        private string lookFor;
        private string sendTo;
        /// <summary>
        /// The node must have both child elements, because SelectSingleNode returns null for a
        /// missing one and reading InnerText on null throws.
        /// </summary>
        public RewriterRuleEntity(XmlNode node)
        {
            this.lookFor = node.SelectSingleNode("LookFor").InnerText;
            this.sendTo = node.SelectSingleNode("SendTo").InnerText;
        }
        public string LookFor
        {
            get
            {
                return this.lookFor;
            }
            set
            {
                this.lookFor = value;
            }
        }
        public string SendTo
        {
            get
            {
                return this.sendTo;
            }
            set
            {
                this.sendTo = value;
            }
        }
    }
}
