// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass (engine not available here): the Android device's Java classes that the game names, answering plainly.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A Java object of the device. The classes the game uses answer plainly: the Unity player's
	/// activity and package info, android.os.Build, the proxy settings (no proxy), the error
	/// tracking, spinner and immersive-mode helpers (no-ops) and the store bridge
	/// com.alsanor.androidstore.UnityBridge (see <see cref="AndroidStoreBridge"/>). Other classes
	/// answer default values.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		internal const string PackageName = "com.alsanor.hiddengame";
		internal const int VersionCode = 1;
		internal const string VersionName = "1.0.0";

		private readonly string _className;

		public AndroidJavaObject(string className, params object[] args)
		{
			_className = className;
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			object result = null;
			switch (_className + "." + methodName)
			{
				case "android.app.Activity.getPackageManager":
					result = new AndroidJavaObject("android.content.pm.PackageManager");
					break;
				case "android.app.Activity.getPackageName":
					result = PackageName;
					break;
				case "android.content.pm.PackageManager.getPackageInfo":
					result = new AndroidJavaObject("android.content.pm.PackageInfo");
					break;
				case "com.alsanor.sbs.unity.device.utils.ProxySettings.getHost":
					result = string.Empty;
					break;
				case "com.alsanor.sbs.unity.device.utils.ProxySettings.getPort":
					result = -1;
					break;
				case "com.alsanor.sbs.unity.device.utils.ProxySettings.getExclusionList":
					result = string.Empty;
					break;
			}
			return Answer<ReturnType>(result);
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			object result = null;
			switch (_className + "." + fieldName)
			{
				case "android.content.pm.PackageInfo.versionCode":
					result = VersionCode;
					break;
				case "android.content.pm.PackageInfo.versionName":
					result = VersionName;
					break;
			}
			return Answer<FieldType>(result);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			object result = null;
			switch (_className + "." + fieldName)
			{
				case "com.unity3d.player.UnityPlayer.currentActivity":
					result = new AndroidJavaObject("android.app.Activity");
					break;
				case "android.os.Build.MODEL":
					result = "HiddenGame Stand-in Device";
					break;
			}
			return Answer<FieldType>(result);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			if (_className == AndroidStoreBridge.ClassName)
			{
				AndroidStoreBridge.Call(methodName, args);
			}
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			object result = _className == AndroidStoreBridge.ClassName ? AndroidStoreBridge.Call(methodName, args) : null;
			return Answer<ReturnType>(result);
		}

		public void Dispose()
		{
		}

		private static T Answer<T>(object result)
		{
			return result is T ? (T)result : default(T);
		}
	}

	/// <summary>
	/// A Java class of the device, for its static members.
	/// </summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	/// <summary>
	/// The billing stand-in behind com.alsanor.androidstore.UnityBridge. Initialize loads every
	/// product and calls back ProductsLoaded; MakePurchase ends unpaid (TransactionFailed) unless
	/// a test sets <see cref="PayPurchases"/>, in which case it calls back PaymentSucceeded with
	/// the purchase JSON and, once consumed, TransactionSucceeded. Callbacks reach the named
	/// GameObject on the next frame, as UnitySendMessage does.
	/// </summary>
	public static class AndroidStoreBridge
	{
		internal const string ClassName = "com.alsanor.androidstore.UnityBridge";

		private const int QueryNotInitialized = -1;
		private const int QuerySuccess = 1;

		private static readonly List<string> Products = new List<string>();
		private static string _callbackObject;
		private static int _queryState = QueryNotInitialized;
		private static int _orders;

		/// <summary>
		/// Set by a test to make purchases paid; false (every purchase fails) by default. Not
		/// cleared by EngineHost.Reset.
		/// </summary>
		public static bool PayPurchases;

		internal static void ResetState()
		{
			Products.Clear();
			_callbackObject = null;
			_queryState = QueryNotInitialized;
		}

		internal static object Call(string methodName, object[] args)
		{
			switch (methodName)
			{
				case "Initialize":
					Products.Clear();
					string[] ids = args.Length > 0 ? args[0] as string[] : null;
					if (ids != null)
					{
						Products.AddRange(ids);
					}
					_callbackObject = args.Length > 1 ? args[1] as string : null;
					_queryState = QuerySuccess;
					Send("ProductsLoaded", string.Join("|", Products));
					return null;
				case "GetProductQueryState":
					return _queryState;
				case "GetProductData":
					string productId = (string)args[0];
					return "{\"productId\":\"" + productId + "\",\"title\":\"" + productId + "\",\"description\":\"" + productId
						+ "\",\"price\":\"0,99 €\",\"price_amount_micros\":990000,\"price_currency_code\":\"EUR\"}";
				case "MakePurchase":
					string purchased = (string)args[0];
					if (PayPurchases)
					{
						_orders++;
						Send("PaymentSucceeded", "{\"orderId\":\"GPA.STANDIN-" + _orders + "\",\"packageName\":\"" + AndroidJavaObject.PackageName
							+ "\",\"productId\":\"" + purchased + "\",\"purchaseState\":0,\"purchaseToken\":\"standin-token-" + _orders + "\"}");
					}
					else
					{
						Send("TransactionFailed", purchased);
					}
					return null;
				case "ConsumePurchase":
					Send("TransactionSucceeded", (string)args[0]);
					return null;
				case "GetLastPurchaseSignature":
					return "standin-signature";
			}
			return null;
		}

		private static void Send(string methodName, string argument)
		{
			if (_callbackObject != null)
			{
				EngineHost.SendMessageLater(_callbackObject, methodName, argument);
			}
		}
	}
}
