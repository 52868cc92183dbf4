using UnityEngine;

public class Fps: MonoBehaviour
{
	// It calculates frames/second over each updateInterval,
	// so the display does not keep changing wildly.
	//
	// It is also fairly accurate at very low FPS counts (<10).
	// We do this not by simply counting frames per interval, but
	// by accumulating FPS for each frame. This way we end up with
	// correct overall FPS even if the interval renders something like
	// 5.5 frames.
	private float _updateInterval = 1.0f;

	private float _accum = 0.0f; // FPS accumulated over the interval
	private int _frames = 0; // Frames drawn over the interval
	private float _timeLeft; // Left time for current interval
	private string _fpsFormat;

	void Start()
	{
		// Without this the first interval would end after a single frame.
		_timeLeft = _updateInterval;
	}

	void Update()
	{
		// The interval runs on scaled time, so at timeScale 0.5 it lasts two real seconds.
		_timeLeft -= Time.deltaTime;
		// Time.deltaTime is scaled, so timeScale divided by it gives real frames per second: at
		// timeScale 0.5 a 20 ms frame has deltaTime 0.01, giving 50.
		_accum += Time.timeScale / Time.deltaTime;
		++_frames;

		// Interval ended - update GUI text and start new interval
		if (_timeLeft <= 0.0)
		{
			// display two fractional digits (f2 format)
			float fps = _accum / _frames;
			// Frames at 50 and 25 fps average to "37.50".
			_fpsFormat = string.Format ("{0:F2}", fps);
			_timeLeft = _updateInterval;
			_accum = 0.0f;
			_frames = 0;
		}
	}
	/// <summary>
	/// Until the first interval ends, the label shows just "fps:".
	/// </summary>
	void OnGUI() {
		GUILayout.Label("fps:" + _fpsFormat);
	}

	/// <summary>
	/// Builds a multi-line report of hardware and OS fields, including the device's unique
	/// identifier.
	/// </summary>
	public string GetSystemInfo()
	{
		return @"Title:当前系统基础信息：
设备模型："+ SystemInfo.deviceModel+ @"
设备名称："+ SystemInfo.deviceName +@"
设备类型："+ SystemInfo.deviceType + @"
设备唯一标识符：" +SystemInfo.deviceUniqueIdentifier + @"
显卡标识符：" + SystemInfo.graphicsDeviceID + @"
显卡设备名称：" + SystemInfo.graphicsDeviceName + @"
显卡厂商：" + SystemInfo.graphicsDeviceVendor + @"
显卡厂商ID:" + SystemInfo.graphicsDeviceVendorID + @"
显卡支持版本:" + SystemInfo.graphicsDeviceVersion + @"
显存（M）：" + SystemInfo.graphicsMemorySize + @"
显卡像素填充率(百万像素/秒)，-1未知填充率：" + SystemInfo.graphicsPixelFillrate +@"
显卡支持Shader层级：" + SystemInfo.graphicsShaderLevel + @"
支持最大图片尺寸：" + SystemInfo.maxTextureSize + @"
npotSupport：" + SystemInfo.npotSupport +@"
操作系统：" + SystemInfo.operatingSystem + @"
CPU处理核数：" + SystemInfo.processorCount + @"
CPU类型：" + SystemInfo.processorType + @"
supportedRenderTargetCount：" + SystemInfo.supportedRenderTargetCount +@"
supports3DTextures：" + SystemInfo.supports3DTextures +@"
supportsAccelerometer：" + SystemInfo.supportsAccelerometer + @"
supportsComputeShaders：" + SystemInfo.supportsComputeShaders +@"
supportsGyroscope：" + SystemInfo.supportsGyroscope + @"
supportsImageEffects：" + SystemInfo.supportsImageEffects +@"
supportsInstancing：" + SystemInfo.supportsInstancing +@"
supportsLocationService：" + SystemInfo.supportsLocationService +@"
supportsRenderTextures：" + SystemInfo.supportsRenderTextures +@"
supportsRenderToCubemap：" + SystemInfo.supportsRenderToCubemap +@"
supportsShadows：" + SystemInfo.supportsShadows +@"
supportsSparseTextures：" + SystemInfo.supportsSparseTextures +@"
supportsStencil：" + SystemInfo.supportsStencil +@"
supportsVertexPrograms：" + SystemInfo.supportsVertexPrograms +@"
supportsVibration：" + SystemInfo.supportsVibration +@"
内存大小：" + SystemInfo.systemMemorySize ;
	}
}
