// Stand-in for the maker's UI base library (brimeTor.UIBase), which is not part of this
// repository: its ResourceControler hands out the UI's text table. Only what ButtonControl calls
// is here: M_ResourceManager.GetString(key) over the keys it reads. An unknown key gives the key.
using System.Collections.Generic;

namespace brimeTor.UIBase
{
    public static class ResourceControler
    {
        private static readonly TextTable table = new TextTable();

        public static TextTable M_ResourceManager
        {
            get { return table; }
        }

        public class TextTable
        {
            private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

            public TextTable()
            {
                texts.Add("SysLog_43", "工具栏布局页面工具时出错");
                texts.Add("SysLog_44", "工具栏设置页面工具停靠方式时出错");
                texts.Add("SysLog_45", "设置工具栏按钮显示状态时出错");
                texts.Add("SysLog_46", "添加文档标签时出错");
                texts.Add("SysLog_47", "移除文档标签时出错");
                texts.Add("SysLog_48", "打开文档时出错");
                texts.Add("message_1", "请先打开文档");
            }

            public string GetString(string key)
            {
                string text;
                if (key != null && texts.TryGetValue(key, out text))
                    return text;
                return key;
            }
        }
    }
}
