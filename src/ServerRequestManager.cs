/*
 * Queues server actions and sends them one at a time: SendRequest builds each request's POST body
 * up front and appends it to a FIFO list. Update starts SendRequestRoutine whenever nothing is in
 * flight. That routine posts the head request and races it against TimeOutRoutine. It decodes the
 * reply, with an optional binary section, and either delivers the result to the callback or calls
 * Retry. Retry shares m_CurrentTryIndex and m_SendingRequest with the routine. It sends the head
 * request again on a later frame, or drops it and reports an error once the try limit is reached.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using DRAVATRO.MiniJSON;

/// <summary>
/// Server request manager.
/// </summary>
public class ServerRequestManager : Singleton<ServerRequestManager>
{
	/// <summary>
	/// Receives the reply's "result" value (ERROR if absent) and the reply's "data" dictionary, or
	/// an error_id/error_info dictionary on final failure.
	/// </summary>
	public delegate	void RequestCallback(int ai_RequestResultCode, Dictionary<string, object> ao_RequestData);
	public delegate	void RequestCallbackWithUserData(int ai_RequestResultCode, Dictionary<string, object> ao_RequestData, object ao_UserData);
	
	/// <summary>
	/// One queued request, holding its fully built POST body together with the callback to invoke
	/// when it completes or finally fails.
	/// </summary>
	private	class RequestInfo
	{
		public	string						m_Action = string.Empty;
		public	string						m_Address = string.Empty;
		public	RequestCallback				m_Callback = null;
		public	RequestCallbackWithUserData	m_CallbackWithUserData = null;
		public	object						m_CallbackUserData = null;

		/// <summary>
		/// Complete POST body: all binary parts first, then the UTF-8 JSON text.
		/// </summary>
		public	byte[]						m_RequestConvertedData = null;
		/// <summary>
		/// Total byte count of the binary parts at the start of m_RequestConvertedData; sent as the
		/// "binary" query value so the JSON that follows can be located.
		/// </summary>
		public	long						m_RequestBinaryDataLength = 0;
		public 	bool						m_DecryptResponse = false;
		public 	bool						m_BinaryMode = false;

		public	bool HasCallback()
		{
			return m_Callback != null || m_CallbackWithUserData != null;
		}

		/// <summary>
		/// Only one callback ever fires: the plain one wins if both are set, and nothing happens if
		/// neither is.
		/// </summary>
		public	void Callback(int ai_ResultCode, Dictionary<string, object> ao_RequestData)
		{
			if (m_Callback != null)
				m_Callback(ai_ResultCode, ao_RequestData);
			else
			if (m_CallbackWithUserData != null)
				m_CallbackWithUserData(ai_ResultCode, ao_RequestData, m_CallbackUserData);
		}

		public RequestInfo()
		{
			m_Action = string.Empty;
			m_Address = string.Empty;
			m_Callback = null;
			m_CallbackWithUserData = null;
			m_CallbackUserData = null;
			m_RequestConvertedData = null;
			m_RequestBinaryDataLength = 0;
			m_DecryptResponse = false;
			m_BinaryMode = false;
		}
	}

	public	static	readonly int SUCCESS = 1;
	public	static	readonly int ERROR = -1;
	public	const	uint CLT_ERROR_NO_NET_ACCESS = 65536;
	public	const	uint CLT_ERROR_SERVER_TIMEOUT = 131072;
	public	static	readonly uint CLT_ERROR_WEB_EXCEPTION = 196608;
	public	static	readonly uint CLT_ERROR_JSONDECODE_ERROR = 262144;
	public	static	readonly uint CLT_ERROR_NO_ERROR_ID_FROM_SVR = 0x70000000;
	public	static	readonly uint CLT_ERROR_NO_ERROR_BLOCK_FROM_SVR = 0x70010000;
	public	static	readonly uint SVR_ERROR_NO_USER = 0x00000020;
	public	static	readonly uint SVR_ERROR_SESSION_WRONG = 0x00000029;
	public	static	readonly uint SVR_ERROR_INVALID_REQUEST = 0x00000040;
	public	static	readonly uint SVR_ERROR_INVALID_DATA = 0x00000041;
	public	static 	readonly uint SVR_ERROR_DEFAULT_ERROR = 0xFFFFFFFF;
	/// <summary>
	/// Error ids above this value in a reply's data make the request retry rather than complete.
	/// </summary>
	private	static	readonly uint SVR_ERROR_RETRY_ID = 1000000;
	public	static	readonly string KEY_ERROR_ID = "error_id";
	public	static	readonly string KEY_ERROR_INFO = "error_info";
	public	static	readonly string KEY_BIN_PART = "binary_part";
	/// <summary>
	/// Prefix of placeholder names put in place of byte arrays, numbered by ExtractBinaryParts.
	/// </summary>
	private	static	readonly string KEY_BIN_REF = "binaryref_";

	/// <summary>
	/// Treats a loopback or unspecified local address as having no network.
	/// </summary>
	public	bool			IsNetAccessible	{ get { string ls_IP = Network.player.ipAddress; return ls_IP != "127.0.0.1" && ls_IP != "0.0.0.0"; } }

	public	int				m_TimeOutInSeconds = 15;
	/// <summary>
	/// Number of sends per request before it is dropped and reported as failed.
	/// </summary>
	public	int				m_MaximumTryCount = 5;

	private	WWW								m_CurrentWebRequest = null;
	/// <summary>
	/// Failed tries so far for the head of m_PendingRequestList; reset to 0 whenever a request
	/// leaves the queue.
	/// </summary>
	private	int								m_CurrentTryIndex = 0;
	private	string							m_DeviceID = string.Empty;
	/// <summary>
	/// True while SendRequestRoutine owns the head request; cleared by Retry or on completion so
	/// Update can start the next send.
	/// </summary>
	private	bool							m_SendingRequest = false;
	/// <summary>
	/// FIFO of requests; index 0 is the one being sent and stays in the list until it completes or
	/// gives up.
	/// </summary>
	private	List<RequestInfo>				m_PendingRequestList = new List<RequestInfo>();

	/// <summary>
	/// Override of Awake() - always call base.Awake();
	/// </summary>
	public override void Awake()
	{
		m_DontDestroyOnLoad = true;
		base.Awake();
		m_DeviceID = "0";
		// Falls back to 15 seconds when a non-positive timeout was configured.
		if (m_TimeOutInSeconds <= 0)
			m_TimeOutInSeconds = 15;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update()
	{
		// StartCoroutine runs the routine up to its first yield right away, so m_SendingRequest is
		// already true before the next frame and only one send is active.
		if (!m_SendingRequest && m_PendingRequestList.Count > 0)
			StartCoroutine("SendRequestRoutine");
	}

	/// <summary>
	/// Gets the device id.
	/// </summary>
	/// <returns>The device id.</returns>
	public	string GetDeviceID()
	{
		return m_DeviceID;
	}

	/// <summary>
	/// Sends the request.
	/// </summary>
	/// <param name="ao_Action">Ao_ action.</param>
	/// <param name="ao_Request">Ao_ request.</param>
	/// <param name="ao_Address">Ao_ address.</param>
	/// <param name="ao_Callback">Ao_ callback.</param>
	/// <param name="ab_BinaryMode">If set to <c>true</c> ab_ binary mode.</param>
	/// <param name="ab_EncryptRequest">If set to <c>true</c> ab_ encrypt request.</param>
	/// <param name="ab_DecryptResponse">If set to <c>true</c> ab_ decrypt response.</param>
	public	bool	SendRequest(string ao_Action, object ao_Request, string ao_Address, RequestCallbackWithUserData ao_Callback, object ao_CallbackUserData = null, bool ab_BinaryMode = true, bool ab_EncryptRequest = true, bool ab_DecryptResponse = true)
	{
		// The other overload always appends and returns true, so the last list entry is the
		// request just queued; the user-data callback is attached to it afterwards.
		if (SendRequest(ao_Action, ao_Request, ao_Address, (RequestCallback)null, ab_BinaryMode, ab_EncryptRequest, ab_DecryptResponse))
		{
			RequestInfo lo_Request = m_PendingRequestList[m_PendingRequestList.Count - 1];
			lo_Request.m_CallbackWithUserData = ao_Callback;
			lo_Request.m_CallbackUserData = ao_CallbackUserData;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Sends the request.
	/// </summary>
	/// <param name="ao_Action">Ao_ action.</param>
	/// <param name="ao_Request">Ao_ request.</param>
	/// <param name="ao_Address">Ao_ address.</param>
	/// <param name="ao_Callback">Ao_ callback.</param>
	/// <param name="ab_BinaryMode">If set to <c>true</c> ab_ binary mode.</param>
	/// <param name="ab_EncryptRequest">If set to <c>true</c> ab_ encrypt request.</param>
	/// <param name="ab_DecryptResponse">If set to <c>true</c> ab_ decrypt response.</param>
	public	bool SendRequest(string ao_Action, object ao_Request, string ao_Address, RequestCallback ao_Callback, bool ab_BinaryMode = true, bool ab_EncryptRequest = true, bool ab_DecryptResponse = true)
	{
		RequestInfo	lo_Request = new RequestInfo();
		lo_Request.m_Action = ao_Action;
		lo_Request.m_Callback = ao_Callback;
		lo_Request.m_Address = ao_Address;
		lo_Request.m_DecryptResponse = ab_DecryptResponse;
		lo_Request.m_BinaryMode = ab_BinaryMode;
		// Appends "main.php", adding a slash first if needed, unless the address already names a
		// .php script.
		if (!lo_Request.m_Address.EndsWith(".php"))
		{
			if (!lo_Request.m_Address.EndsWith("/"))
				lo_Request.m_Address += "/";
			lo_Request.m_Address += "main.php";
		}
		if (!lo_Request.m_Address.StartsWith("http"))
			lo_Request.m_Address = "http://" + lo_Request.m_Address;
		// Hashtables are turned into dictionaries before serialization and binary extraction; the
		// same list and dictionary objects are changed in place.
		ao_Request = ReplaceHashtables(ao_Request);
		List<byte[]> lo_BinaryDataList = new List<byte[]>();
		List<string> lo_BinaryDataNameList = new List<string>();
		// Pulls byte arrays out of the payload and puts placeholder names in their place, so only
		// text goes into the JSON.
		if (ab_BinaryMode)
			ExtractBinaryParts(ao_Request, ref lo_BinaryDataList, ref lo_BinaryDataNameList);
		string ls_SerializedData = Json.Serialize(ao_Request);
		// A null or unserializable payload is sent as an empty JSON string, which keeps the "data"
		// field valid.
		if (string.IsNullOrEmpty(ls_SerializedData) || ls_SerializedData.Equals("null"))
			ls_SerializedData = "\"\"";
		string ls_SerializedRequest = string.Empty;
		// Without binary parts the body is form-style "request=<json>"; with parts it is raw bytes
		// and the JSON follows the binary section.
		if (lo_BinaryDataList.Count == 0)
			ls_SerializedRequest = "request=";
		ls_SerializedRequest += "{\"action\":\"" + ao_Action + "\", \"device_id\":\"" + m_DeviceID + "\", \"data\":" + ls_SerializedData;
		using (MemoryStream lo_Stream = new MemoryStream())
		{
			try
			{
				if (lo_BinaryDataList.Count > 0)
					ls_SerializedRequest += ",\"objs\":[";
				string ls_Separator = string.Empty;
				for (int i = 0; i < lo_BinaryDataList.Count; i++)
				{
					// Each part's "slen" is the number of bytes it added to the stream, so it is
					// measured after encryption.
					long ll_Position = lo_Stream.Length;
					if (ab_EncryptRequest)
					{
						using (MemoryStream lo_SourceData = new MemoryStream(lo_BinaryDataList[i]))
						{
							DataTransform.Encrypt(lo_SourceData, lo_Stream);
						}
					}
					else
						lo_Stream.Write(lo_BinaryDataList[i], 0, lo_BinaryDataList[i].Length);
					// Example: two parts that take 16 and 32 bytes after encryption give objs
					// entries with slen "16" and "32" and a binary length of 48, and the JSON
					// starts at byte 48.
					ls_SerializedRequest += ls_Separator + "{\"name\":\"" + lo_BinaryDataNameList[i] + "\",\"slen\":\"" + (lo_Stream.Length - ll_Position).ToString() + "\"}";
					ls_Separator = ",";
				}
				lo_Request.m_RequestBinaryDataLength = lo_Stream.Length;
				if (lo_BinaryDataList.Count > 0)
					ls_SerializedRequest += "]";
				ls_SerializedRequest += "}";
				// The JSON is written after the binary parts, so the body is binary section then
				// JSON.
				byte[] lo_Bytes = Encoding.UTF8.GetBytes(ls_SerializedRequest);
				lo_Stream.Write(lo_Bytes, 0, lo_Bytes.Length);
				lo_Request.m_RequestConvertedData = lo_Stream.ToArray();
			}
			finally
			{
			}
		}
		m_PendingRequestList.Add(lo_Request);
		return true;
	}
	
	/// <summary>
	/// Replaces Hashtables into Dictionaries
	/// </summary>
	private object ReplaceHashtables(object ao_Data)
	{
		// Recurses into values; a Hashtable becomes a new Dictionary<object, object> built from
		// the converted values.
		if (ao_Data is Hashtable)
		{
			Dictionary<object, object> lo_Dictionary = new Dictionary<object, object>();
			Hashtable lo_Hashtable = (Hashtable)ao_Data;
			foreach (object lo_Key in lo_Hashtable.Keys)
			{
				object lo_Current = ReplaceHashtables(lo_Hashtable[lo_Key]);
				lo_Dictionary.Add(lo_Key, lo_Current);
			}
			ao_Data = lo_Dictionary;
		}
		else
		if (ao_Data is IList)
		{
			IList lo_IList = (IList)ao_Data;
			for (int i = 0; i < lo_IList.Count; i++)
				lo_IList[i] = ReplaceHashtables(lo_IList[i]);
		}
		else
		if (ao_Data is IDictionary)
		{
			// A dictionary cannot be changed while its keys are being enumerated, so after each
			// replacement the enumeration stops and starts again. It ends once a full pass finds
			// every value returned unchanged; Equals, as a value type is boxed anew on each read.
			bool	lb_Loop = false;
			IDictionary lo_IDictionary = (IDictionary)ao_Data;
			do
			{
				lb_Loop = false;
				foreach (object lo_Key in lo_IDictionary.Keys)
				{
					object lo_NewValue = ReplaceHashtables(lo_IDictionary[lo_Key]);
					if (!Equals(lo_NewValue, lo_IDictionary[lo_Key]))
					{
						lo_IDictionary[lo_Key] = lo_NewValue;
						lb_Loop = true;
						break;
					}
				}
			} while (lb_Loop);
		}
		return ao_Data;
	}
	
	/// <summary>
	/// Extracts byte[] object as binary parts
	/// </summary>
	private void ExtractBinaryParts(object ao_Data, ref List<byte[]> ao_BinaryDataList, ref List<string> ao_BinaryDataNameList)
	{
		// Walks lists and dictionaries depth-first, so parts are numbered in the order they are
		// found.
		if (ao_Data is IList)
		{
			IList lo_IList = (IList)ao_Data;
			for (int i = 0; i < lo_IList.Count; i++)
				ExtractBinaryParts(lo_IList[i], ref ao_BinaryDataList, ref ao_BinaryDataNameList);
		}
		else
		if (ao_Data is IDictionary)
		{
			IDictionary lo_IDictionary = (IDictionary)ao_Data;
			bool	lb_Loop = false;
			// Each "binary_part" byte array is replaced by a string, so a rescan never matches it
			// again; restarting avoids changing the dictionary during enumeration.
			do
			{
				lb_Loop = false;
				foreach (object lo_Key in lo_IDictionary.Keys)
				{
					if (lo_Key is String)
					{
						if (((string)lo_Key).Equals(KEY_BIN_PART))
						{
							object lo_Value = lo_IDictionary[lo_Key];
							if (lo_Value is byte[])
							{
								ao_BinaryDataList.Add((byte[])lo_Value);
								// Names are numbered by how many parts came before: the first is
								// KEY_BIN_REF followed by "0000", the second by "0001".
								string ls_BinaryDataName = KEY_BIN_REF + ao_BinaryDataNameList.Count.ToString("D4");
								ao_BinaryDataNameList.Add(ls_BinaryDataName);
								lo_IDictionary.Remove(lo_Key);
								lo_IDictionary.Add(lo_Key, ls_BinaryDataName);
								lb_Loop = true;
								break;
							}
						}
					}
				}
			} while (lb_Loop);
			// Runs only after all replacements are done, so it can recurse into nested values
			// without changing this dictionary while enumerating it.
			foreach (object lo_Key in lo_IDictionary.Keys)
				ExtractBinaryParts(lo_IDictionary[lo_Key], ref ao_BinaryDataList, ref ao_BinaryDataNameList);
		}
	}

	/// <summary>
	/// Restores binary parts.
	/// </summary>
	private void RestoreBinaryParts(object ao_Data, List<byte[]> ao_BinaryDataList, List<string> ao_BinaryDataNameList)
	{
		if (ao_Data is IList)
		{
			IList lo_IList = (IList)ao_Data;
			for (int i = 0; i < lo_IList.Count; i++)
				RestoreBinaryParts(lo_IList[i], ao_BinaryDataList, ao_BinaryDataNameList);
		}
		else
		if (ao_Data is IDictionary)
		{
			IDictionary lo_IDictionary = (IDictionary)ao_Data;
			bool	lb_Loop = false;
			do
			{
				lb_Loop = false;
				foreach (object lo_Key in lo_IDictionary.Keys)
				{
					if (lo_Key is String)
					{
						// Matches any key that begins with "binary_part", but the restored value
						// is always stored under the exact "binary_part" key.
						if (((string)lo_Key).StartsWith(KEY_BIN_PART))
						{
							object lo_Value = lo_IDictionary[lo_Key];
							if (lo_Value is string)
							{
								string ls_Value = (string)lo_Value;
								if (ls_Value.StartsWith(KEY_BIN_REF))
								{
									// The text after the prefix is compared against the part names
									// taken from the reply's objs list.
									ls_Value = ls_Value.Substring(KEY_BIN_REF.Length);
									for (int i = 0; i < ao_BinaryDataNameList.Count; i++)
									{
										if (ao_BinaryDataNameList[i].Equals(ls_Value))
										{
											// A matched part is moved out of both lists, so each
											// byte array is restored at most once; the scan then
											// restarts because the dictionary changed.
											lo_IDictionary.Remove(lo_Key);
											lo_IDictionary.Add(KEY_BIN_PART, ao_BinaryDataList[i]);
											lb_Loop = true;
											ao_BinaryDataList.RemoveAt(i);
											ao_BinaryDataNameList.RemoveAt(i);
											break;
										}
									}
									if (lb_Loop)
										break;
								}
							}
						}						
					}
				}
			} while (lb_Loop);
			foreach (object lo_Key in lo_IDictionary.Keys)
				RestoreBinaryParts(lo_IDictionary[lo_Key], ao_BinaryDataList, ao_BinaryDataNameList);
		}
	}

	/// <summary>
	/// Int32s to byte array.
	/// </summary>
	/// <returns>The to byte array.</returns>
	/// <param name="ao_Int32">Ao_ int32.</param>
	public static byte[] Int32ToByteArray(Int32 ao_Int32)
	{
		// Produces big-endian byte order whatever the platform's byte order is.
		byte[] lo_Bytes = BitConverter.GetBytes(ao_Int32);
		if (BitConverter.IsLittleEndian)
			Array.Reverse(lo_Bytes);
		return lo_Bytes;
	}

	/// <summary>
	/// Byte arrays to int32.
	/// </summary>
	/// <returns>The to int32.</returns>
	/// <param name="ao_Bytes">Ao_ bytes.</param>
	private int ByteArrayToInt32(byte[] ao_Bytes)
	{
		// Reads big-endian, reversing in place and then back, so the caller's array is left as it
		// was.
		if (BitConverter.IsLittleEndian)
			Array.Reverse(ao_Bytes);
		int li_Return = BitConverter.ToInt32(ao_Bytes, 0);
		if (BitConverter.IsLittleEndian)
			Array.Reverse(ao_Bytes);
		return li_Return;
	}

	/// <summary>
	/// Sends a single request. Should be called if at least one request
	/// is in the pending queue.
	/// </summary>
	IEnumerator SendRequestRoutine()
	{
		// Runs only while tries remain for the head request; Retry resets the count when it drops
		// a request.
		if (m_PendingRequestList.Count > 0 && m_CurrentTryIndex < m_MaximumTryCount)
		{
			m_SendingRequest = true;
			RequestInfo lo_RequestInfo = m_PendingRequestList[0];
			// Started by name so that it can be stopped by name below; if it fires first, it stops
			// this routine and calls Retry.
			StartCoroutine("TimeOutRoutine");
			string ls_WWWAddr = lo_RequestInfo.m_Address;
			// Tells the server how many leading body bytes are binary.
			if (lo_RequestInfo.m_RequestBinaryDataLength > 0)
				ls_WWWAddr += "?binary=" + lo_RequestInfo.m_RequestBinaryDataLength.ToString();
			m_CurrentWebRequest = new WWW(ls_WWWAddr, lo_RequestInfo.m_RequestConvertedData);
			yield return m_CurrentWebRequest;
			StopCoroutine("TimeOutRoutine");
			if (!m_CurrentWebRequest.isDone)
				Debug.Log("Super Pouet!");
			bool lb_Retried = false;
			try
			{
				if (string.IsNullOrEmpty(m_CurrentWebRequest.error))
				{
					int	li_BinaryIndex = -1;
					List<byte[]> lo_BinaryDataList = null;
					List<string> lo_BinaryDataNameList = null;
					Dictionary<string, object> lo_Data = null;
					if (lo_RequestInfo.m_BinaryMode)
					{
						using (MemoryStream lo_Stream = new MemoryStream(m_CurrentWebRequest.bytes))
						{
							// Binary-mode reply layout: a 4-byte big-endian JSON length, the UTF-8
							// JSON, then the binary parts back to back in the order of "objs".
							byte[] lo_Length = new byte[4];
							lo_Stream.Read(lo_Length, 0, lo_Length.Length);
							Int32 li_JSONLength = ByteArrayToInt32(lo_Length);
							// A negative length or one that runs past the end of the reply leaves
							// lo_Data null, which leads to a decode retry.
							if (li_JSONLength >= 0 && li_JSONLength <= lo_Stream.Length - lo_Stream.Position)
							{
								byte[] lo_JSONData = new byte[li_JSONLength];
								lo_Stream.Read(lo_JSONData, 0, lo_JSONData.Length);
								lo_Data = Json.Deserialize(System.Text.Encoding.UTF8.GetString(lo_JSONData)) as Dictionary<string, object>;
								// Binary parts start right after the JSON; it stays -1 in text
								// mode, so "objs" is then ignored.
								li_BinaryIndex = (int)lo_Stream.Position;
							}
						}
					}
					else
						lo_Data = Json.Deserialize(m_CurrentWebRequest.text) as Dictionary<string, object>;
					// Covers both a reply that is not a JSON object and a bad length header.
					if (lo_Data == null)
					{
						Retry(CLT_ERROR_JSONDECODE_ERROR, "Failed to decode server JSON response");
						lb_Retried = true;
					}
					else
					{
						if (lo_Data.ContainsKey("objs") && li_BinaryIndex != -1)
						{
							int	li_Current = li_BinaryIndex;
							int	li_ResponseLength = m_CurrentWebRequest.bytes.Length;
							object[]	lo_BinaryParts = ((List<object>)lo_Data["objs"]).ToArray();
							lo_BinaryDataList = new List<byte[]>();
							lo_BinaryDataNameList = new List<string>();
							foreach (object lo_BinaryPart in lo_BinaryParts)
							{
								Dictionary<string, object> lo_BinaryPartInfo = (Dictionary<string, object>)lo_BinaryPart;
								lo_BinaryDataNameList.Add((string)lo_BinaryPartInfo["name"]);
								int li_Len = int.Parse((string)lo_BinaryPartInfo["slen"]);
								// A part that falls outside the reply throws, and the outer catch
								// counts it as a failed try.
								if (li_Len < 0 || li_Current < 0 || li_Current > li_ResponseLength || li_Len > li_ResponseLength - li_Current)
									throw new FormatException("Binary part length out of range");
								byte[] lo_Bytes = new byte[li_Len];
								Array.Copy(m_CurrentWebRequest.bytes, li_Current, lo_Bytes, 0, li_Len);
								lo_BinaryDataList.Add(lo_Bytes);
								li_Current += li_Len;
							}
							lo_Data.Remove("objs");
						}
						// The callback receives ERROR when the reply has no "result"; MiniJSON
						// returns numbers as Int64 or Double, so both forms are converted.
						int li_Result = ERROR;
						Dictionary<string, object> lo_RequestData = lo_Data.ContainsKey("data") && lo_Data["data"] != null && lo_Data["data"] is Dictionary<string, object> ? (Dictionary<string, object>)lo_Data["data"] : new Dictionary<string, object>();
						if (lo_Data.ContainsKey("result"))
						{
							object lo_Result = lo_Data["result"];
							if (lo_Result is Int64)
								li_Result = (int)((Int64)lo_Result);
							else
								li_Result = (int)((Double)lo_Result);
						}
						// ResultToInt converts the server's error id; values above
						// SVR_ERROR_RETRY_ID count as one failed try.
						if (lo_RequestData.ContainsKey(KEY_ERROR_ID) && lo_RequestData[KEY_ERROR_ID].ResultToInt() > SVR_ERROR_RETRY_ID)
						{
							Retry(SVR_ERROR_RETRY_ID, "Reached maximum retry count");
							lb_Retried = true;
						}
						else
						{
							if (lo_BinaryDataList != null && lo_BinaryDataNameList != null)
							{
								// Each part is replaced by its decrypted bytes before it goes back
								// into the data tree.
								if (lo_RequestInfo.m_DecryptResponse)
								{
									for (int i = 0; i < lo_BinaryDataList.Count; i++)
									{
										using (MemoryStream lo_SourceData = new MemoryStream(lo_BinaryDataList[i]))
										{
											using (MemoryStream lo_DestinationData = new MemoryStream())
											{
												DataTransform.Decrypt(lo_SourceData, lo_DestinationData);
												lo_BinaryDataList[i] = lo_DestinationData.ToArray();
											}
										}
									}
								}
								// Only the "data" dictionary is searched for placeholders; parts
								// that are not matched are discarded.
								RestoreBinaryParts(lo_RequestData, lo_BinaryDataList, lo_BinaryDataNameList);
							}
							
							if (lo_RequestInfo.HasCallback())
							{
								// Callback exceptions are logged and swallowed so the queue still
								// moves on to the next request.
								try
								{
									lo_RequestInfo.Callback(li_Result, lo_RequestData);
								}
								catch (Exception lo_Exception)
								{
									Debug.LogError("Exception catched during Server Request callback: " + lo_Exception.Message);
								}
							}
						}
					}
				}
				else
				{
					Retry(CLT_ERROR_NO_NET_ACCESS, "Host server not found: " + m_CurrentWebRequest.error);
					lb_Retried = true;
				}
			}
			catch (Exception lo_Exception)
			{
				// An exception while decoding counts as a failed try, so the callback gets the error
				// once the tries run out; one thrown by Retry's own final callback (m_SendingRequest
				// already cleared) ends the request.
				Debug.LogError("ServerRequestManager decode server response: " + lo_Exception.Message);
				if (m_SendingRequest)
				{
					Retry(CLT_ERROR_JSONDECODE_ERROR, "Failed to decode server response: " + lo_Exception.Message);
					lb_Retried = true;
				}
			}
			// A request that was retried stays at the head of the queue; otherwise it is removed
			// and the next request can start.
			if (!lb_Retried)
			{
				m_PendingRequestList.RemoveAt(0);
				m_SendingRequest = false;
				m_CurrentTryIndex = 0;
			}
			m_CurrentWebRequest.Dispose();
			m_CurrentWebRequest = null;
		}
	}

	/// <summary>
	/// Times out routine.
	/// </summary>
	IEnumerator	TimeOutRoutine()
	{
		// Stopping SendRequestRoutine works because both coroutines were started by their string
		// names.
		yield return new WaitForSeconds(m_TimeOutInSeconds);
		StopCoroutine("SendRequestRoutine");
		if (m_CurrentWebRequest != null)
		{
			m_CurrentWebRequest.Dispose();
			m_CurrentWebRequest = null;
		}
		Retry(CLT_ERROR_SERVER_TIMEOUT, "Server timeout");
	}

	/// <summary>
	/// Called once per failed try; it clears m_SendingRequest so Update sends the head request
	/// again on a later frame.
	/// </summary>
	private void Retry(uint au32_ErrorID = 0xFFFFFFFF, string ao_ErrorInfo = "")
	{
		m_SendingRequest = false;
		// With m_MaximumTryCount 5, failures at indexes 0 to 3 only bump the count, and the
		// failure at index 4 drops the request.
		if (m_CurrentTryIndex == m_MaximumTryCount - 1 && m_PendingRequestList.Count > 0)
		{
			// The final error goes to the callback with ERROR as result code and the error id and
			// message as data.
			if (!string.IsNullOrEmpty(ao_ErrorInfo))
			{
				Dictionary<string, object> lo_Data = new Dictionary<string, object>();
				lo_Data.Add(KEY_ERROR_ID, au32_ErrorID);
				lo_Data.Add(KEY_ERROR_INFO, ao_ErrorInfo);
				m_PendingRequestList[0].Callback(ERROR, lo_Data);
			}
			m_PendingRequestList.RemoveAt(0);
			m_CurrentTryIndex = 0;
		}
		else
			++m_CurrentTryIndex;
	}
}
