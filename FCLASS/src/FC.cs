/*
 * Shows a message box, and reads one value from an XML file by loading it into a DataSet and
 * picking a column from the first row of a named table. Set filename before calling read_xml,
 * which reloads the whole file into xmls on every call.
 */
using System;
using System.Xml;

namespace FCLASS
{
    public class FC
    {
        /// <summary>
        /// 调用Windows系统提示框。
        /// </summary>
        /// <param name="str">String</param>
        public static void msgbox(string str)
        {
            System.Windows.Forms.MessageBox.Show(str);
        }
        

        /// <summary>
        /// 解析xml文件
        /// </summary>
        /// <param name="n1">多个相同子串中第N个的名称。如<string><code>实例： Addtables[3][“name”]</code></string>中需填写Tables。</param>
        /// <param name="n2">属性的名称。如<string><code>实例： Addtables[3][“name”]</code></string>中需填写name。</param>
        /// <returns>String</returns>
        public string read_xml(string n1, string n2)
        {
            xmls = new System.Data.DataSet("conn");
            XmlReaderSettings settings = new XmlReaderSettings();
            // With DTD processing prohibited, a document containing a DTD raises an exception, and
            // the null resolver stops external resources from being fetched.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(filename, settings))
            {
                xmls.ReadXml(reader);
            }
            // Reads only the first row, so it throws if the table is missing or empty; a DBNull
            // cell gives an empty string.
            string value = xmls.Tables[n1].Rows[0][n2].ToString();
            if (value == null)
                return "";
            return value;
        }

         /// <summary>
         /// Path that read_xml opens; it must be set first.
         /// </summary>
         public string filename = "";
        private  System.Data.DataSet xmls = null;

        public FC()
        {
            
        }
    }
}
