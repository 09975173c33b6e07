/*
 * Builds the list of components to update for one product from its product XML. Each element under
 * Main/Product becomes a DeltaProductItem, and items already at the XML's version, or marked for
 * removal while not installed, are dropped. A self-updating component is downloaded during Prepare
 * so that UpdateMain gets its cabinet name and versions. Prepare clears the previous results
 * first, so it can be called again, and the list and flags always reflect the last call.
 */
using System.Xml;
using EvriLor.Update.UpdateControl.Protocol;
using EvriLor.Update.UpdateControl.Util;
using Path = EvriLor.Update.UpdateControl.Util.Path;

namespace EvriLor.Update.UpdateControl.Filter.Delta
{
    // 제품 XML 형식 110 (Delta): Main/VersionInfo 의 Project/Delta 가 제품의 새 버전, Main/Product 아래 구성요소마다 새 버전과 캐비닛.
    public class ConfigFilterDelta : FilterInterface
    {
        private readonly string m_xmlPath;
        private readonly string m_product;
        private readonly bool m_newRelease;
        private readonly ProductListBase m_productList = new ProductListBase();
        private string m_installPath = string.Empty;
        private bool m_selfUpdate = false;

        public ConfigFilterDelta(string folder, string xmlPath, string product, bool newRelease)
        {
            m_xmlPath = xmlPath;
            m_product = product;
            m_newRelease = newRelease;
        }

        public UpdateServerResult Prepare(ProtocolBase protocol)
        {
            m_productList.Clear();
            m_selfUpdate = false;

            // If Initialize fails, m_installPath keeps its value, which is empty on the first
            // call, and the components get no installed path.
            UpdateItem installed = new UpdateItem();
            if (installed.Initialize(m_product))
                m_installPath = installed.GetPath();

            XmlNode products = XmlManager.getNode("Main/Product", m_xmlPath);
            // A product XML without Main/Product cannot be prepared at all.
            if (products == null)
                return UpdateServerResult.Error_Cannot_Create_Update_Engnie;

            foreach (XmlNode node in products.ChildNodes)
            {
                // Comments and whitespace nodes are skipped.
                if (node.NodeType != XmlNodeType.Element)
                    continue;
                DeltaProductItem item = new DeltaProductItem(node, m_product, m_installPath, m_newRelease);
                if (item.IsLatest())
                    continue;
                // A component that is not installed and is marked for removal leaves nothing to
                // do.
                if (item.IsNewRelease() && item.IsRemoveMark())
                    continue;

                if (item.IsSelfUpdate())
                {
                    // A failed self-update download ends Prepare with the list only partly filled.
                    UpdateServerResult result = PrepareSelfUpdate(protocol, item);
                    if (result != UpdateServerResult.OK)
                        return result;
                }
                // The self-update item is kept in the list too, which is why GetOnlySelfUpdate
                // compares the count with 1.
                m_productList.Add(item);
            }
            return UpdateServerResult.OK;
        }

        // 스스로 업데이트할 구성요소: 캐비닛을 PrepareTemp 에 받아 실행 정보(Main/Execute)를 읽어 두고, UpdateMain.SelfUpdate 가 쓸 값을 정한다.
        private UpdateServerResult PrepareSelfUpdate(ProtocolBase protocol, DeltaProductItem item)
        {
            string prepareTemp = Path.GetDownloadTempPath();
            Path.AddBackslash(ref prepareTemp);
            prepareTemp += @"PrepareTemp\";

            UpdateServerResult result = item.Download(protocol, prepareTemp);
            if (result != UpdateServerResult.OK)
                return result;
            // The downloaded cabinet is passed to XmlManager.addXml together with the protocol's
            // key.
            XmlManager.addXml(prepareTemp + item.GetCabinetName(), protocol.GetKey());

            m_selfUpdate = true;
            UpdateMain.m_SelfUpdateUri = item.GetCabinetName();
            UpdateMain.m_SelfUpdateProject = item.GetProject();
            UpdateMain.m_SelfUpdateDelta = item.GetDelta();
            // The Utils versions come from the product XML's own VersionInfo, not from the
            // component.
            UpdateMain.m_UtilsProject = XmlManager.getAttribute("Main/VersionInfo", "Project", m_xmlPath);
            UpdateMain.m_UtilsDelta = XmlManager.getAttribute("Main/VersionInfo", "Delta", m_xmlPath);
            return UpdateServerResult.OK;
        }

        public ProductListBase GetProductList()
        {
            return m_productList;
        }

        public bool GetSelfUpdate()
        {
            return m_selfUpdate;
        }

        // 스스로 업데이트할 구성요소 말고는 업데이트할 것이 없다
        public bool GetOnlySelfUpdate()
        {
            // True only when the one remaining component is the self-update one.
            return m_selfUpdate && m_productList.Count == 1;
        }
    }
}
