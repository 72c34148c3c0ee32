/*
 * Fetches text from a REST gateway over HTTP and shows fetch errors on a form. readJsonForCategory
 * sends its parameter list through HttpUri, which sorts the pairs with CompareString, signs them
 * with an MD5 hash keyed by appSecret and joins them into a query string, while readJsonForNews
 * fetches a ready-made URL. Both fetches use a 10-second timeout, decode UTF-8, and return
 * failures as a string starting with "error" rather than throwing.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using System.Net;
using System.IO;
using Microsoft.WindowsCE.Forms;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Drawing;

namespace NorvaLia.WM6
{
    public class JsonClass
    {
        public JsonClass() { }
        //WM6要用http
        public const string strTesturl = "http://gw.api.norvalia.com/router/rest";

        public const string appSecret = "YOUR_APP_SECRET";
        public const string appkey = "YOUR_APP_KEY";

        /// <summary>
        /// Replaces everything on the form with one read-only, scrollable text box holding a fixed
        /// failure heading followed by show, then sets the cursor back to the default.
        /// </summary>
        public static void showException(Form form, String show)
        {
            form.SuspendLayout();
            form.Controls.Clear();
            TextBox textBox = new TextBox();
            textBox.Width = 480;
            textBox.Height = 580;
            textBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            textBox.Multiline = true;
            textBox.ReadOnly = true;
            textBox.Text = "网络获取失败\r\n" + show;
            form.Controls.Add(textBox);

            form.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);

            form.ResumeLayout();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// 根据category_id得到item_cat里的信息
        /// </summary>
        /// <param name="kvp">key是name，value是cid，类型是用string表示的int</param>
        public static string readJsonForCategory(List<KeyValuePair<string, string>> kvp)
        {
            // HttpUri sorts kvp in place and adds a sign entry to it, so reusing the same list for
            // another request would hash the old sign into the new one.
            HttpWebRequest request = WebRequest.Create(HttpUri(kvp)) as HttpWebRequest;
            request.Timeout = 10000;
            try
            {
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                Stream sr = response.GetResponseStream();
                StreamReader reader = new StreamReader(sr, Encoding.UTF8);
                return reader.ReadToEnd();
            }
            catch (Exception error) {
                // Callers can tell a failure from a response body only by this "error" prefix in
                // front of the exception message.
                return "error"+error.Message;
            }
            finally
            {
                request.Abort();
            }
        }


        /// <summary>
        /// 根据一个url【字符串】返回一个json【String格式】
        /// </summary>
        /// <param name="uri">一个url</param>
        /// <returns>url中对应的内容</returns>
        public static String readJsonForNews(String uri)
        {
            HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
            request.Timeout = 10000;
            try
            {
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                Stream sr = response.GetResponseStream();
                StreamReader reader = new StreamReader(sr, Encoding.UTF8);
                return reader.ReadToEnd();
            }
            catch (Exception error) {
                return "error"+error.Message;
            }
            finally
            {
                request.Abort();
            }
            
        }

        /// <param name="listKVP">这个参数表示每次请求添加的参数，包含的内容分别是app_key，method，sign_method，v，format，timestamp</param>
        /// <returns>返回所需网址的URI，存储到一个String中。</returns>
        private static String HttpUri(List<KeyValuePair<string, string>> listKVP)
        {
            /**
             * app_key：你的应用appkey
             * sign_method：md5,hmac
             * timestamp：时间
             * v：1.0 
             * 
             * 方法说明
             * 查询item_cat
             * norvalia.itemcats.get
             */
            String uri = strTesturl + "?";

            // Sorting by key makes the signature independent of the order in which callers added
            // pairs; e.g. v=1.0 and format=json hash as "formatjsonv1.0".
            listKVP.Sort(CompareString);
            
            String str = "";

            foreach (KeyValuePair<string, string> kvp in listKVP)
            {
                str = str + kvp.Key + kvp.Value;
            }

            MD5 s = MD5.Create();
            // The hash input is the secret, then each key directly followed by its value, then the
            // secret again; an empty list hashes only the two secrets.
            byte[] result = s.ComputeHash(Encoding.UTF8.GetBytes(appSecret + str + appSecret));

            StringBuilder hash = new StringBuilder();
            for (int i = 0; i < result.Length; i++)
            {
                // ToString("X") is uppercase and unpadded, so byte 0x0A gives "A" and needs a
                // leading zero, keeping the sign at 32 hex digits.
                string s1 = result[i].ToString("X");
                if (s1.Length == 1)
                    hash.Append("0");
                hash.Append(s1);
            }
            // Added after hashing, so the sign is not part of its own input, and it stays last in
            // the query because the list is not sorted again.
            listKVP.Add(new KeyValuePair<string, string>("sign", hash.ToString()));

            str = "";
            foreach (KeyValuePair<string, string> kvp in listKVP)
            {
                str = str + "&" + kvp.Key + "=" + kvp.Value;
            }
            // Strips the "&" in front of the first pair; values are joined as they are, without
            // URL encoding.
            str = str.Substring(1);
            uri += str;
            return uri;
        }

        /// <summary>
        /// Orders pairs by key only: a null key sorts first, two null keys are equal, and values
        /// are ignored.
        /// </summary>
        private static int CompareString(KeyValuePair<string, string> x, KeyValuePair<string, string> y)
        {
            if (x.Key == null)
            {
                if (y.Key == null)
                {
                    return 0;    // both strings are null, so they are equal
                }
                else
                {
                    return -1;   // y string is greater
                }
            }
            else if (y.Key == null)
            {
                return 1;        // x string is greater
            }
            int retval = x.Key.CompareTo(y.Key);
            if (retval != 0)
            {
                return retval;
            }
            else
            {
                return x.Key.CompareTo(y.Key);
            }
        }
    }
}
