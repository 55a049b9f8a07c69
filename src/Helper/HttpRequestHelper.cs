/*
 * Sends one local file to a server as an HTTP POST upload under the form field "file", returning
 * true only when the server replies 200 OK and otherwise logging the failure.
 */
using System;
using SelveTra.Log;
using RestSharp;
using System.Net;

namespace SelveTra.Helper
{
    public class HttpRequestHelper
    {
        /// <summary>
        /// Http上传图片(路径)
        /// </summary>
        /// <param name="ip">SERVER端IP</param>
        /// <param name="port">SERVER端PORT</param>
        /// <param name="repertory">接收文件存放的下级文件夹</param>
        /// <param name="filePath">图片存放路径</param>
        /// <returns></returns>
        public static bool HttpRequestByFile(string ip, string port, string repertory, string filePath)
        {
            bool success = false;

            // url
            string url = "http://" + ip + ":" + port + "/" + repertory;

            // post 方式
            RestRequest request = new RestRequest(Method.POST);

            // request添加文件信息
            request.AddFile("file", filePath);

            // construct an HTTP client
            RestClient httpClient = new RestClient();

            // The Uri constructor throws if the joined pieces do not form a valid absolute URL.
            httpClient.BaseUrl = new Uri(url);

            // 执行Http请求，并获取Http响应信息
            IRestResponse response = httpClient.Execute(request);

            // 判断是否执行成功
            if (response != null && response.StatusCode == HttpStatusCode.OK)
            {
                success = true;
            }
            else
            {
                CorrectionLog.LogInfo("Http访问失败：");
                // The status is logged by its enum name, for example "NotFound".
                CorrectionLog.LogInfo(response == null ? "IRestResponse is null" : response.StatusCode.ToString());
                success = false;
            }
            return success;
        }

    }
}
