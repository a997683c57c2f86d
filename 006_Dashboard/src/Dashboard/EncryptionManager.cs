using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Dashboard
{
    /// <summary>  
    /// 암호화와 복호화를 관리하는 클래스.  
    /// </summary>  
    public class EncryptionManager
    {
        // 암호화 키.   
        private static string key = "YOUR-32-BYTE-ENCRYPTION-KEY-HERE";
        private static string vec = "YOUR-32-BYTE-ENCRYPTION-IV-HERE!";

        /// <summary>  
        /// 생성자.  
        /// </summary>  
        public EncryptionManager()
        {
        }

        /// <summary>  
        /// 받은 문자열을 암호화 하는 함수.  
        /// </summary>  
        /// <param name="sourceString">암호화 대상 문자열</param>  
        /// <returns>암호화 된 문자열</returns>  
        public string EncryptString(string sourceString)
        {
            // 인코딩 용 바이트 배열 생성.  
            byte[] sourceBytes = Encoding.UTF8.GetBytes(sourceString);
            byte[] Key = Encoding.UTF8.GetBytes(key);
            byte[] Vec = Encoding.UTF8.GetBytes(vec);

            // 대칭형 알고리즘의 새 인스턴스 초기화.  
            // 모드는 CBC, 패딩은 PKCS7  
            using (RijndaelManaged aesAlg = new RijndaelManaged())
            {
                aesAlg.BlockSize = 256;
                aesAlg.KeySize = 256;
                aesAlg.Mode = CipherMode.CBC;
                aesAlg.Padding = PaddingMode.PKCS7;

                // 반환할 암호화 문자열을 담기 위해 메모리 스트림 생성.   
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // 메모리 스트림, 암호화 알고리즘, 암호화 모드를 통해   
                    // 데이터를 암호화 할 cryptStream 생성.  
                    using (CryptoStream cryptStream = new CryptoStream(memoryStream,
                        aesAlg.CreateEncryptor(Key, Vec), CryptoStreamMode.Write))
                    {
                        // 대상 문자열의 바이트배열을 생성한 cryptStream에 기록  
                        cryptStream.Write(sourceBytes, 0, sourceBytes.Length);

                        // 스트림을 닫아 남은 데이터를 기록한 후 암호화 문자열을 생성  
                        cryptStream.Close();
                        string result = byte2HexString(memoryStream.ToArray());

                        // 메모리 스트림 닫기.  
                        memoryStream.Close();

                        // 암호화된 문자열 반환.  
                        return result;
                    }
                }
            }
        }

        /// <summary>  
        /// 암호화 된 문자열을 복호화 하는 함수.  
        /// </summary>  
        /// <param name="sourceString">복호화 대상 문자열</param>  
        /// <returns>복호화 된 문자열</returns>  
        public string DecryptString(string sourceString)
        {
            // 인코딩 용 바이트 배열 생성.  
            byte[] sourceBytes = hexString2Byte(sourceString);
            byte[] Key = Encoding.UTF8.GetBytes(key);
            byte[] Vec = Encoding.UTF8.GetBytes(vec);

            // 대칭형 알고리즘의 새 인스턴스 초기화.  
            // 모드는 CBC, 패딩은 PKCS7  
            using (RijndaelManaged aesAlg = new RijndaelManaged())
            {
                aesAlg.BlockSize = 256;
                aesAlg.KeySize = 256;
                aesAlg.Mode = CipherMode.CBC;
                aesAlg.Padding = PaddingMode.PKCS7;

                // 반환할 복호화 문자열을 담기 위해 메모리 스트림 생성.  
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // 메모리 스트림, 암호화 알고리즘, 암호화 모드를 통해   
                    // 데이터를 복호화 할 cryptStream 생성.  
                    using (CryptoStream cryptStream = new CryptoStream(memoryStream,
                        aesAlg.CreateDecryptor(Key, Vec), CryptoStreamMode.Write))
                    {
                        // 대상 문자열의 바이트배열을 생성한 cryptStream에 기록  
                        cryptStream.Write(sourceBytes, 0, sourceBytes.Length);

                        // 스트림을 닫아 남은 데이터를 기록한 후 복호화 문자열을 생성  
                        cryptStream.Close();
                        string result = Encoding.UTF8.GetString(memoryStream.ToArray());

                        // 메모리 스트림 닫기.  
                        memoryStream.Close();

                        // 복호화된 문자열 반환.  
                        return result;
                    }
                }
            }
        }

        /// <summary>  
        /// Byte Array를 16진수 문자열로 변환 한다.  
        /// </summary>  
        /// <param name="data">Byte Array</param>  
        /// <returns>16진수 문자열</returns>  
        private string byte2HexString(byte[] data)
        {
            string hexString = BitConverter.ToString(data);
            return hexString.Replace("-", "");
        }

        /// <summary>  
        /// 16진수 문자열을 Byte Array로 변환 한다.  
        /// </summary>  
        /// <param name="data">16진수 문자열</param>  
        /// <returns>Byte Array</returns>  
        private byte[] hexString2Byte(string data)
        {
            int bytesCount = (data.Length) / 2;
            byte[] bytes = new byte[bytesCount];
            for (int index = 0; index < bytesCount; index++)
            {
                string byteValue = data.Substring(index * 2, 2);
                bytes[index] = Convert.ToByte(byteValue, 16);
            }
            return bytes;
        }

    }
}
