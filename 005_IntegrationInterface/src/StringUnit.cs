namespace Integration.Interface
{
    /// <summary>
    /// 字符串处理
    /// </summary>
    public static class StringUnit
    {
        /// <summary>
        /// 转义XML节点文本中的特殊字符(&amp; &lt; &gt; &quot; &apos;)
        /// </summary>
        /// <param name="value">节点文本</param>
        /// <returns></returns>
        public static string GetXmlValue(string value)
        {
            return System.Security.SecurityElement.Escape(value);
        }
    }
}
