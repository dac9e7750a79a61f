/*
 * Holds client-wide settings: static key material, server endpoints, API and client version
 * numbers, and a set of runtime bit flags. One shared instance is reached through GlobalConfig,
 * which creates it on first read unless one was assigned first. ShouldSaveBattleData and
 * ShouldSendFightData both go through IsRuntimeFlag, so they follow whatever RuntimeFlag was last
 * set.
 */
using UnityEngine;

public class Config
{
		private static Config globalConfig = null;
		public static string SPublicKey = "<RSAKeyValue><Modulus>hmyMDIL0Yb1F0KZp5i1UddXu/M4PPLHxyEexm9K8lb5RYaYjwAQO76tY/KuI93nIWXT7LlXBZ8khkL4ummESmsKVNcT3q/3M4mkRMrIamTFYxs8xuCyjhbAXaRrW5mJZFGA4lsP5ilNy2qphZArhZBf1SFsVfA8qqkq9a85bDys=</Modulus><Exponent>EQ==</Exponent></RSAKeyValue>";
		public static string SPrivateKey = "<RSA_PRIVATE_KEY_PLACEHOLDER>";
		public static string SMod = "94395751363394907888862769178926970514886860663097518504838579208698936963144653655697591619096957002113135184900171973201683290837884240366805085359670301103958708448179228114966835587770701379016008482785084991647555441015165857816158421703006759635478834855393843267376769636613957674884710550517168410411";
		public static string UserProfileK = "<USER_PROFILE_KEY>";
		public static string UserProfileV = "<USER_PROFILE_IV>";
		
		public bool Debug;
		public bool AppleAppStoreOpen;
		public bool WL91StoreOpen;
		private RuntimeFlag runtimeFlag;
		private string loginServUrl = "http://api.gameserver.example/restserver/index.php/selrirex";
        private int subAppId = 0;
		private string appApiKey = "<APP_API_KEY>";
		private int defaultApiVersion = 2;
		private int appClientVersion = 8;
		private string gameServUrl;
		
		public string ForumUrl = "http://forum.gameserver.example/forum.php";
			
		public Config()
		{
			// Starts the game server address equal to the login address, so GameServUrl has a
			// value before anything assigns it.
			this.gameServUrl = this.loginServUrl;
		}
		
		public  RuntimeFlag RuntimeFlag
		{
			get {return runtimeFlag;}
			set {this.runtimeFlag = value;}
		}
			
		public bool IsRuntimeFlag(RuntimeFlag runtimeFlag)
		{
			// True when any bit of the argument is also set in the current flags; for example,
			// current flags 0101 and argument 0110 give 0100, which is above zero.
			return (this.runtimeFlag & runtimeFlag) > 0;
		}
		
		public bool ShouldSaveBattleData
		{

			// global:: names the enum type rather than this class's RuntimeFlag property of the
			// same name.
			get { return IsRuntimeFlag(global::RuntimeFlag.SaveBattleData);}
		}
			
		public bool ShouldSendFightData
		{
			get {return IsRuntimeFlag(global::RuntimeFlag.SubmitBattleData);}
		}
				
		public static Config GlobalConfig
		{
			get {
			// Assigning null through the setter makes the next read build a fresh default
			// instance.
			if (globalConfig == null) {
				globalConfig = new Config ();				
			}	
			return globalConfig;
			}
			set {globalConfig = value;}
		}
		
		public int DefaultApiVersion
		{
			get {return this.defaultApiVersion;}	
		}
		
		public int AppClientVersion 
		{
			get { return this.appClientVersion;}	
		}
		
		public int SubAppId
		{
			get {return this.subAppId;}
		}
		
		public string AppApiKey
		{
			get {return this.appApiKey;}
		}

		public string LoginServUrl
		{
			get {return this.loginServUrl;}
		}
		
		public string GameServUrl
		{
			get {return	this.gameServUrl;	}
			set {this.gameServUrl = value;}
		}
}
