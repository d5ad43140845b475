using System.Security.Cryptography;
using UnityEngine;
using Boomlagoon.JSON;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Plugin;
#if UNITY_IPHONE
using Dalmeria.Arrow.Sdk.App;
#endif

namespace Dalmeria.Arrow.Sdk
{
	public class PurchaseLogManager : InAppPurchaseInternal.IPurchaseLogCallback
	{
		private const string TRANSACTION_FILENAME = "tlog.dat";
		private const string PURCHASE_FILENAME = "plog.dat";
		
		private static PurchaseLogManager s_instance = null;
		
		private string m_transaction_id;
		private string m_receipt;
		
		private PurchaseLogManager()
		{
			m_transaction_id = string.Empty;
			m_receipt = string.Empty;
			
			readTransaction();
		}
		
		public static PurchaseLogManager GetInstance()
		{
			if (s_instance == null)
			{
				s_instance = new PurchaseLogManager();
				InAppPurchaseInternal.SetPurcaseLogCallback(s_instance);
			}
			
			return s_instance;
		}
		
		public bool IsManaged()
		{
			bool ret = true;
			
			if (string.IsNullOrEmpty(m_transaction_id))
			{
				readTransaction();
				if (string.IsNullOrEmpty(m_transaction_id))
				{
					ret = false;
				}
			}
			
			if (string.IsNullOrEmpty(m_receipt))
			{
				readPurchase();
				if (string.IsNullOrEmpty(m_receipt))
				{
					ret = false;
				}
			}
			
			return ret;
		}
		
		public string GetReceipt()
		{
			if (string.IsNullOrEmpty(m_receipt))
			{
				readPurchase();
			}
			return m_receipt;
		}
		
		public string GetTransactionID()
		{
			return m_transaction_id;
		}
		
		public void SetTransactionID(string transaction_id)
		{
			m_transaction_id = transaction_id;
			writeTransaction();
		}
		
		public void Clear()
		{
			FileIO.DeleteFile(TRANSACTION_FILENAME);
			FileIO.DeleteFile(PURCHASE_FILENAME);
			
			m_transaction_id = string.Empty;
			m_receipt = string.Empty;
		}
		
		public void Log(string base64_log)
		{
			m_receipt = base64_log;
		}
		
		public void Log(string json, string signature)
		{
			JSONObject receipt = new JSONObject();
			receipt.Add("original_json", new JSONValue(json));
			receipt.Add("signature", new JSONValue(signature));
			
			m_receipt = receipt.ToString();
		}
		
		private void readTransaction()
		{
			if (FileIO.IsExistFile(TRANSACTION_FILENAME))
			{
				m_transaction_id = FileIO.ReadFileString(TRANSACTION_FILENAME);
			}
		}
		
		private void writeTransaction()
		{
			FileIO.WriteFileString(TRANSACTION_FILENAME, m_transaction_id);
		}
		
		private void readPurchase()
		{
			if (FileIO.IsExistFile(PURCHASE_FILENAME))
			{
				m_receipt = NativeAccessor.DecryptoToFileWithLoad(PURCHASE_FILENAME);
			}
		}
	}
}
