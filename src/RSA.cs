/*
 * Static RSA helpers over RSACryptoServiceProvider that pass keys as XML strings. GenerateKeys
 * makes a fresh pair, EncryptString encrypts UTF-8 text with a public key and returns Base64, and
 * DecryptString reverses that with the private key. Each call builds its own provider and loads
 * the key it is given, so no key state is kept between calls.
 */
using System;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class RSA{

	public static string[] GenerateKeys(){

		// Index 0 holds the private key XML (true includes the private parameters), and index 1
		// holds the public-only XML.
		string[] keys = new string[2];

		// A new provider makes a random key pair, so every call returns a different pair.
		RSACryptoServiceProvider rsa=new RSACryptoServiceProvider();  

		//生成私钥  
		keys[0] = rsa.ToXmlString(true);
        Debug.Log("private key generated");


		keys[1] = rsa.ToXmlString(false);  
        Debug.Log("public " + keys[1]);

        RSAParameters param = rsa.ExportParameters(true);

        BigInteger b = new BigInteger(param.Modulus);
        Debug.Log("mod " + b.ToString());        

		return keys;
	}

	/// <summary>
	/// 加密(sSource必须是UTF-8格式)
	/// </summary>
	/// <param name="sSource"></param>
	/// <param name="sPublicKey"></param> 
	/// <returns></returns> 
	public static string EncryptString(string sSource, string sPublicKey){
		//进行RSA加密,并转成Base64格式
		RSACryptoServiceProvider rsa=new RSACryptoServiceProvider();  

		string encryptText = sSource;
		//加载公钥  
		rsa.FromXmlString(sPublicKey);  

		// false selects PKCS#1 v1.5 padding rather than OAEP, and DecryptString must pass the same
		// flag. The input can be at most the key size in bytes minus 11, e.g. 117 bytes for a
		// 1024-bit key, or Encrypt throws.
		byte[] encryptedData=rsa.Encrypt(Encoding.UTF8.GetBytes(encryptText),false);  
        Debug.Log("EncryptString:" + Encoding.UTF8.GetString(encryptedData));
        
        // Base64 turns the ciphertext into text; for a 1024-bit key the 128 bytes become 172
        // characters.
        string result = System.Convert.ToBase64String(encryptedData);
        Debug.Log("EncryptString Base64:" + result);

		return result;
	}  

	/// <summary>
	/// 解密
	/// </summary>
	/// <param name="sSource"></param>
	/// <param name="sPrivateKey"></param> 
	/// <returns></returns>  
	public static string DecryptString(string sSource, string sPrivateKey){
		// sPrivateKey must include the private parameters or Decrypt throws; the result is the
		// UTF-8 string that EncryptString took.
		RSACryptoServiceProvider rsa=new RSACryptoServiceProvider();

		//载入私钥  
		rsa.FromXmlString(sPrivateKey);  

        // Only the public exponent and modulus are exported here, and only for logging.
        RSAParameters param = rsa.ExportParameters(false);
        BigInteger exp = new BigInteger(param.Exponent);
        Debug.Log("Exponent " + exp);
        
        BigInteger mod = new BigInteger(param.Modulus);        
        Debug.Log("Modulus " + mod);
              
        
		//解密  
		byte[] decryptedData = rsa.Decrypt(System.Convert.FromBase64String(sSource), false);
		
		Debug.Log("DecryptString: " + decryptedData.Length + " bytes");

        string result = Encoding.UTF8.GetString(decryptedData);

        return result;
	}
    
    /// <summary>
    /// 用私钥加密的 公钥解密
    /// </summary>
    /// <param name="sSource"></param>
    /// <param name="sPrivateKey"></param> 
    /// <returns></returns> 
    public static string DecryptStringPublic(string sSource, string sPrivateKey)
    {
        RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();

        //载入私钥  
        rsa.FromXmlString(sPrivateKey);

        RSAParameters param = rsa.ExportParameters(false);
        BigInteger exp = new BigInteger(param.Exponent);
        Debug.Log("Exponent " + exp);

        BigInteger mod = new BigInteger(param.Modulus);
        Debug.Log("Modulus " + mod);


        //校验签名  
        byte[] hash = new byte[1024];
        bool bo = rsa.VerifyData(System.Convert.FromBase64String(sSource), "SHA1", hash);
        Debug.Log("DecryptString Base64:, flag=" + bo);


        // 编码UTF-8  
        string result = System.Text.Encoding.UTF8.GetString(hash);

        return result;
    }
}
