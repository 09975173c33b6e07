/*
 * Collects a package name, its info Uri and its products; AddProduct appends entries in call
 * order.
 */
using System;
using System.Collections;

namespace EvriLor.Update.UpdateControl.Util
{
    // 설치된 제품과 그 구성요소 (이름, 파일 버전, 안내 주소, 보임 여부)
    public class InstallItem
    {
        private string m_packageName = string.Empty;
        private Uri m_updateInfoUri = null;
        private ArrayList m_products = new ArrayList();

        public void SetPackageName(string name)
        {
            m_packageName = name;
        }

        public void SetUpdateInfoUri(Uri uri)
        {
            m_updateInfoUri = uri;
        }

        public void AddProduct(string name, string version, Uri uri, bool visible)
        {
            // Each product is stored as a four-element object array: name, version, Uri and
            // visible flag, in that order.
            m_products.Add(new object[] { name, version, uri, visible });
        }
    }
}
