/*
 * Downloads a list of zipped resource packages one at a time and unpacks each into the download
 * directory before moving on. StartDownload resets the index, and DownloadNext calls itself again
 * from the completion callback, so packages are handled strictly in order. A failed request is
 * retried at the same index after one second. The download directory is read only when a package
 * finishes, so SetDownloadDirectory must run before then.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class DownloadManager
{
	private bool _downloading;
	private string _downloadDir;

	private int _currentIndex;
	private List<ResourcePackage> _downloadList;

	/// <summary>
	/// The arguments are the total package count, the current index, that package's progress from 0
	/// to 1, and whether that package has finished.
	/// </summary>
	public Action<int, int, float, bool> downloadProgress { get; set; }
	public Action<string> errorHandler { get; set; }

	public DownloadManager()
	{

	}

	public bool downloading
	{
		get { return _downloading; }
	}

	public List<ResourcePackage> downloadList
	{
		get { return _downloadList; }
	}

	public void SetDownloadDirectory(string dirPath)
	{
		this._downloadDir = dirPath;
	}

	public void StartDownload(List<ResourcePackage> rps)
	{
		_currentIndex = 0;
		_downloadList = rps;

		DownloadNext();
	}

	private void DownloadNext()
	{
		_downloading = true;
		if (_currentIndex < _downloadList.Count)
		{
			ResourcePackage pkg = _downloadList[_currentIndex];

			WWW www = new WWW(pkg.uri);

			Log.Debug("Start download:", pkg.uri);
			Game.Mono.StartCoroutine(WaitForRequest(www, 
				(float progress)=>{
					downloadProgress(_downloadList.Count, _currentIndex, progress, false);
				},
				(string err)=>{
					if(err == null)
					{
						Log.Debug("Download completed:", pkg.uri);

						// Every package is written to the same tmp.zip and deleted after
						// unzipping; this relies on only one package being handled at a time.
						string packPath = Path.Combine(_downloadDir, "tmp.zip");
						File.WriteAllBytes(packPath, www.bytes);

						ZipHelper.UnZip(packPath, _downloadDir, null, true);

						File.Delete(packPath);

						if (downloadProgress != null)
						{
							downloadProgress(_downloadList.Count, _currentIndex, 1, true);
						}

						_currentIndex++;
						DownloadNext();
					}
					else
					{
						Log.Error("Download file got error:", pkg.uri, err);

						// The index is not advanced, so the same package is requested again after
						// one second, for as long as the request keeps failing.
						Utils.SetTimeout(DownloadNext, 1.0f);

						if (errorHandler != null)
						{
							errorHandler(err);
						}
					}
				}
			));
		}
		else
		{
			_downloading = false;
			Log.Debug("download finished!");
		}
	}

	IEnumerator WaitForRequest(WWW www, Action<float> progressHandler, Action<string> completeHandler)
	{
		while (!www.isDone) 
		{
			progressHandler(www.progress);
			yield return null;
		}
	   
		completeHandler(www.error);

		if(www.error != null)
		{
			Log.Warn("Download got error:", www.url, www.error, www.text);
		}
		
		www.Dispose();
	}
}
