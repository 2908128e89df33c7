/*
 * A binding whose TextItem setter stores the given entry name and points XPath at that element's
 * Value attribute.
 */
using System.Windows.Data;
using Midafen.WPFAddOn;

namespace Midafen.Languages
{
    public class LanguageBinding : Binding
    {
        /// <summary>
        /// Created on the first get or set of TextItem, so both accessors check it for null.
        /// </summary>
        private DependencyPropertyHelper<string> mTextItem;

        public string TextItem
        {
            get
            {
                if (mTextItem == null)
                {
                    mTextItem = new DependencyPropertyHelper<string>();
                }

                return mTextItem.Value;
            }

            set
            {
                if (mTextItem == null)
                {
                    mTextItem = new DependencyPropertyHelper<string>();
                }

                mTextItem.Value = value;
                // For example, "ENTITY_1" yields the XPath "ENTITY_1/@Value".
                XPath = mTextItem.Value + @"/@Value";
            }
        }
    }
}
