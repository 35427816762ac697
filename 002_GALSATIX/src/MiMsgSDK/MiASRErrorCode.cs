namespace MiMsgSDK {
	/**
	 * ASR 错误码
	 */
	public class MiASRErrorCode {
		
		/** 未知错误 */
		public const int ERROR_UNKNOW = 0;
		
		/** 网络超时 */
		public const int ERROR_NETWORK_TIMEOUT = 1;
		
		/** 网络错误 */
		public const int ERROR_NETWORK = 2;
		
		/** 音频错误 */
		public const int ERROR_AUDIO = 3;
		
		/** 服务器错误 */
		public const int ERROR_SERVER = 4;
		
		/** 客户端错误 */
		public const int ERROR_CLIENT = 5;
		
		/** 超时错误 */
		public const int ERROR_SPEECH_TIMEOUT = 6;
		
		/** 错误匹配 */
		public const int ERROR_NO_MATCH = 7;
		
		/** Recognizer 闲忙 */
		public const int ERROR_RECOGNIZER_BUSY = 8;
		
		/** 权限不足 */
		public const int ERROR_INSUFFICIENT_PERMISSIONS = 9;
		
		// 服务端返回结果错误
		
		/** 返回n大于100 */
		public const int ERROR_RESPONSE_TOO_MANY_PACKETS = -1;
		/** 返回包大于30720 */
		public const int ERROR_RESPONSE_TOO_LONG_PACKET = -2;
		/** 返回总长度大于122880 */
		public const int ERROR_RESPONSE_TOO_LONG_SESSION = -3;
		/** 返回错误码 */
		public const int ERROR_RESPONSE_INVALID_DATA = -4;
		
		/** 服务器识别失败1 */
		public const int ERROR_RESPONSE_RECOGNIZE_FAIL = -5;
		/** 服务识别失败，超时 */
		public const int ERROR_RESPONSE_TIMEOUT = -6;
		/** 服务端繁忙失败 */
		public const int ERROR_RESPONSE_SERVER_BUSY = -7;
		/** 其他原因导致的失败 */
		public const int ERROR_RESPONSE_OTHER = -8;
	}
}
