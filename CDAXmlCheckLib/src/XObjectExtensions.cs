/*
 * Builds an absolute XPath for an XML element or attribute by walking its parents up to the root.
 * Each step is given a prefix or namespace predicate and a position, so the path selects the same
 * node again.
 */
using System.Linq;
using System.Xml.Linq;
using CDAXmlCheckLib.Properties;

namespace CDAXmlCheckLib
{
    /// <summary>
    /// スキーマエラーのノードを XPath で表すための拡張メソッド
    /// </summary>
    public static class XObjectExtensions
    {
        /// <summary>
        /// ノードの XPath を返す。既定名前空間の要素には既定のプレフィックスを付け、
        /// 要素は同名の兄弟の中の位置で、属性は @ で表すので、同じノードだけを選択し直せる。
        /// 例: /cda:ClinicalDocument[1]/cda:recordTarget[1]/@typeCode
        /// スキーマ検証が渡すのは要素か属性である。
        /// </summary>
        public static string GetXPath(this XObject xObject)
        {
            XAttribute attribute = xObject as XAttribute;
            if (attribute != null)
            {
                // Attribute steps carry no position because an element cannot hold two attributes
                // with the same name.
                return GetXPath(attribute.Parent) + "/@" + GetStep(attribute.Name);
            }

            XElement element = (XElement)xObject;
            // The root element gets an empty parent path, so the result starts with "/".
            string parentPath = element.Parent == null ? "" : GetXPath(element.Parent);
            // The position is 1-based among earlier siblings with the same expanded name, so the
            // third recordTarget gives [3].
            int position = element.ElementsBeforeSelf(element.Name).Count() + 1;
            return parentPath + "/" + GetStep(element.Name) + "[" + position + "]";
        }

        private static string GetStep(XName name)
        {
            if (name.NamespaceName == Settings.Default.defaultNamespaces)
            {
                return Settings.Default.defaultNamespacesPrefix + ":" + name.LocalName;
            }
            if (name.NamespaceName.Length == 0)
            {
                return name.LocalName;
            }
            // A namespace with no configured prefix is matched by local-name and namespace-uri
            // instead, so the path needs no extra prefix bindings.
            return "*[local-name()='" + name.LocalName + "' and namespace-uri()='" + name.NamespaceName + "']";
        }
    }
}
