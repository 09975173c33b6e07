using System;
using System.IO.MemoryMappedFiles;
using System.Text;

namespace EvriLor
{
    /// <summary>
    /// 호스트와 주고받는 이름 있는 공유 메모리.
    /// 내용은 ';'로 이어 붙인 항목들의 문자열(UTF-16, 0으로 끝남)이고, 다 읽은 쪽이 비운다.
    /// </summary>
    public class SharedMemoryHelper : IDisposable
    {
        private MemoryMappedFile m_map;
        private MemoryMappedViewAccessor m_view;
        private int m_size;

        /// <summary>
        /// 공유 메모리를 열거나 만든다. 이미 열려 있으면 그대로 쓴다.
        /// </summary>
        public bool OpenSharedMemory(string name, int size)
        {
            if (m_view != null)
            {
                return true;
            }

            try
            {
                m_map = MemoryMappedFile.CreateOrOpen(name, size);
                m_view = m_map.CreateViewAccessor(0, size);
                m_size = size;
                return true;
            }
            catch (Exception ex)
            {
                ex.ToString();
                Dispose();
                return false;
            }
        }

        /// <summary>항목 하나를 덧붙인다. 들어갈 자리가 없으면 false.</summary>
        public bool WriteMemory(string field)
        {
            string current = ReadMemory();
            string data = current.Length == 0 ? field : current + ";" + field;
            byte[] bytes = Encoding.Unicode.GetBytes(data + "\0");
            if (bytes.Length > m_size)
            {
                return false;
            }
            m_view.WriteArray(0, bytes, 0, bytes.Length);
            return true;
        }

        /// <summary>지금 들어 있는 내용(';'로 이어진 항목들). 비어 있으면 "".</summary>
        public string ReadMemory()
        {
            var data = new StringBuilder();
            for (long pos = 0; pos + 1 < m_size; pos += 2)
            {
                char c = m_view.ReadChar(pos);
                if (c == '\0')
                {
                    break;
                }
                data.Append(c);
            }
            return data.ToString();
        }

        /// <summary>내용을 모두 지운다.</summary>
        public void ResetMemory()
        {
            m_view.WriteArray(0, new byte[m_size], 0, m_size);
        }

        public void Dispose()
        {
            if (m_view != null)
            {
                m_view.Dispose();
                m_view = null;
            }
            if (m_map != null)
            {
                m_map.Dispose();
                m_map = null;
            }
        }
    }
}
