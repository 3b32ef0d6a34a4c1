/*
 * Downloads a URL to a file on a background thread, resuming from whatever the file already holds.
 * A HEAD request gets the total size, then a ranged GET fills in the rest in 4 KB chunks.
 * Progress, Status and Error are updated along the way for other threads to poll. When the file is
 * complete, the constructor's callback runs on that background thread. GetMD5 gives a lowercase
 * hex digest for checking a finished file.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Threading;

public class HTTPDownLoad
{
	public delegate void MyDelegate();
	MyDelegate fuction;
	string fileName;
	string savePath;
	string url;
	int timeout;
	Thread thread;
	bool isStop;
	//下载进度
	public float Progress {
		get; private set;
	}
	//下载状态
	public int Status {
		get; private set;
	}
	//出错信息
	public string Error {
		get; set;
	}
	//文件长度
	public long TotalLength {
		get; private set;
	}
	public string FileName{
		get{return fileName;}
	}
		
	public HTTPDownLoad(string url,string savePath,int timeout,string fileName,MyDelegate del)
	{
		this.savePath = savePath;
		this.url = url;
		this.timeout = timeout;
		this.fileName= fileName;
		this.fuction = del;
	}
	
	public void DownLoad()
	{
   		thread = new Thread(StartDownLoad);
		thread.IsBackground = true;
		thread.Start();
	}
	
	void StartDownLoad()
	{
		FileStream fs = null;
		Stream stream = null;
		try 
		{
			fs = new FileStream (savePath, System.IO.FileMode.OpenOrCreate, FileAccess.Write);
			//从文件的哪个位置开始写入
			long startPosition = fs.Length; 
			TotalLength = GetDownLoadFileSize();
			Debug.LogFormat("fileLen:{0}", TotalLength);
			// A file that is already complete skips the network read; for example, 1000 bytes on
			// disk out of 5000 requests bytes 1000 onward, and a 4000-byte read then brings
			// Progress to 1.
			if (startPosition < TotalLength) 
			{
				//从文件的哪个位置开始写入       
				fs.Seek(startPosition, SeekOrigin.Begin);  
				HttpWebRequest httpWebRequest = WebRequest.Create(url) as HttpWebRequest;
				// Asks the server for only the missing tail of the file.
				httpWebRequest.AddRange((int)startPosition);
				httpWebRequest.Timeout = timeout;
				stream = httpWebRequest.GetResponse().GetResponseStream();
				if(stream.CanTimeout)
					stream.ReadTimeout = timeout;
				
				byte[] buffer = new byte[4096];
				int length = -1;
				while((length = stream.Read(buffer,0,buffer.Length)) > 0)
				{ 				
					// Close sets isStop; the loop then ends with Progress below 1, so the callback
					// is not run and Status stays 0.
					if(isStop)
						break;
					fs.Write(buffer,0,length);     
       				startPosition = startPosition + length;  
					Progress = startPosition * 1.0f/TotalLength;
				}
				stream.Close();
				stream.Dispose();
			}
			else{
				Progress = 1.0f;	
			}
		
			fs.Close();
			fs.Dispose();
			if( Progress == 1.0f )
			{
				// The callback runs before Status becomes 1, so a poller that sees 1 knows the
				// callback has finished.
				fuction();
				Status = 1;
			}
		}
		catch (Exception ex)
    	{
    		// Any failure, including a timeout, sets Status to -1 and keeps the message in Error.
    		Error =  ex.Message;
			Status = -1;
			if (stream != null)
				stream.Close();
			if (fs != null)
				fs.Close();
    	}
	}

	public long GetDownLoadFileSize()
	{
		HttpWebRequest httpWebRequest = WebRequest.Create(url) as HttpWebRequest;
		httpWebRequest.Method = "HEAD";
		httpWebRequest.Timeout = timeout;
		using (HttpWebResponse httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse)
		{
			return httpWebResponse.ContentLength;
		}
	}
	
	//停止下载
	public void Close()
	{
		this.isStop = true;
	}
	
	//获取文件的md5码
	public string GetMD5(string path)
	{
		try 
		{ 
			FileStream file = new FileStream(path, System.IO.FileMode.Open); 
			MD5 md5 = new MD5CryptoServiceProvider(); 
			byte[] retVal = md5.ComputeHash(file); 
			file.Close(); 
			StringBuilder sb = new StringBuilder(); 
			for (int i = 0; i < retVal.Length; i++) 
				sb.Append(retVal[i].ToString("x2")); 
			return sb.ToString();
		} 
		catch (Exception ex) 
		{ 
			throw new Exception("md5file() fail, error:" + ex.Message); 
		}
	}
}
