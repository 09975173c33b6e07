/*
 * Describes one installed product read from the update registry key, or one component listed in a
 * product XML. Initialize fills it from the product key. The CDN path, key and filter are attached
 * afterwards through setters. SetInfoFromXml replaces the name and rebuilds the component list as
 * new UpdateItem objects whose fields are set directly. GetInstallVersion joins product, Project
 * and Delta into one semicolon-separated string.
 */
using System.Collections;
using System.Xml;
using Microsoft.Win32;
using EvriLor.Update.UpdateControl.Filter;

namespace EvriLor.Update.UpdateControl.Util
{
    // 업데이트 키 아래 설치된 제품 하나 (또는 제품 XML 의 구성요소 하나)
    public class UpdateItem
    {
        public bool m_isLatest = false;
        public bool Except = false;

        private string m_product = string.Empty;
        private string m_name = string.Empty;
        private string m_updateVersion = string.Empty;
        private string m_project = string.Empty;
        private string m_delta = string.Empty;
        private string m_path = string.Empty;
        private string m_cdnPath = string.Empty;
        private string m_encodingKey = string.Empty;
        private FilterInterface m_filter = null;
        private ArrayList m_productList = new ArrayList();

        // 레지스트리의 제품 키를 읽는다. 업데이트 버전이 없는 키(_Dev 등)는 제품이 아니다.
        public bool Initialize(string product)
        {
            RegistryKey key = null;
            RegistryConfig.OpenUpdateHKLM(ref key, product);
            // Returns false with the fields unchanged when the product key doesn't exist.
            if (key == null)
                return false;

            // Disposing the key here closes it on every path.
            using (key)
            {
                m_product = product;
                m_updateVersion = Value(key, "UpdateVersion");
                m_project = Value(key, "Project");
                m_delta = Value(key, "Delta");
                m_name = Value(key, "ProductName");
                m_path = Value(key, "Path");
            }
            // The fields are filled even when this returns false; only an empty UpdateVersion
            // makes the key a non-product.
            return m_updateVersion.Length > 0;
        }

        private static string Value(RegistryKey key, string name)
        {
            object value = key.GetValue(name);
            return value == null ? string.Empty : value.ToString();
        }

        public string GetProduct()
        {
            return m_product;
        }

        public string GetName()
        {
            return m_name;
        }

        public string GetUpdateVersion()
        {
            return m_updateVersion;
        }

        // "제품;Project;Delta"
        public string GetInstallVersion()
        {
            // Product "A" with Project "12" and Delta "3" gives "A;12;3"; with no Project, just
            // "A".
            if (IsNewRelease())
                return m_product;
            return m_product + ";" + m_project + ";" + m_delta;
        }

        // 설치 정보(Project)가 아직 없는 제품
        public bool IsNewRelease()
        {
            // A product counts as a new release only while its Project value is empty.
            return m_project.Length == 0;
        }

        public string GetPath()
        {
            return m_path;
        }

        public void SetCDNPath(string cdnPath)
        {
            m_cdnPath = cdnPath;
        }

        public string GetCDN()
        {
            return m_cdnPath;
        }

        public void SetEncodingKey(string key)
        {
            m_encodingKey = key;
        }

        public string GetKey()
        {
            return m_encodingKey;
        }

        public void SetFilter(FilterInterface filter)
        {
            m_filter = filter;
        }

        public FilterInterface GetFilter()
        {
            return m_filter;
        }

        public ArrayList GetProductList()
        {
            return m_productList;
        }

        // 내려받은 제품 XML 의 이름과 구성요소 목록
        public void SetInfoFromXml(string xmlPath)
        {
            string name = XmlManager.getAttribute("Main/VersionInfo", "Name", xmlPath);
            // The registry name is kept when the XML has no name.
            if (name.Length > 0)
                m_name = name;

            // The list is cleared first so repeated calls don't accumulate components.
            m_productList.Clear();
            XmlNode products = XmlManager.getNode("Main/Product", xmlPath);
            if (products == null)
                return;
            foreach (XmlNode node in products.ChildNodes)
            {
                // Comments and whitespace nodes are skipped.
                if (node.NodeType != XmlNodeType.Element)
                    continue;
                UpdateItem component = new UpdateItem();
                // The element name becomes the component's product ID. Components get no registry
                // data, so their UpdateVersion and Path stay empty.
                component.m_product = node.Name;
                component.m_name = XmlManager.getAttribute(node, "Name");
                component.m_project = XmlManager.getAttribute(node, "Project");
                // End="Delta7" gives Delta "7"; every "Delta" in the value is removed.
                component.m_delta = XmlManager.getAttribute(node, "End").Replace("Delta", "");
                m_productList.Add(component);
            }
        }
    }
}
