/*
 * Calls a remote social security card service over HTTP for three operations: card password
 * verification, card issuance authorization and card password change. Each public method validates
 * its arguments and builds an inbizparams block from the configured codes and the current user. It
 * then SM2-encrypts the business fields with the server public key into a Base64 para string and
 * wraps both into the bizContent JSON. SendRequestAsync signs the sorted request fields with the
 * SM2 private key and posts them as a form to the base URL plus a service code. ParseResponse
 * checks the result code, SM2-decrypts outdata with the same private key and deserializes it.
 * Passwords get an extra SM4-CBC layer before they enter the encrypted JSON, and all instances
 * share one static HttpClient.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Security;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg
{
    public class GzSocialSecurityCard
    {
        private readonly X9ECParameters _ecParams;
        private readonly ECDomainParameters _domainParams;
        private readonly SM2Engine _sm2Engine;

        private readonly string _accessKey;
        private readonly string _aaz400;
        private readonly string _yab003;
        /// <summary>
        /// The SM2 helpers parse _publicKey as Base64 DER SubjectPublicKeyInfo and _privateKey as
        /// Base64 DER PKCS#8 key info, through the BouncyCastle key factories.
        /// </summary>
        private readonly string _publicKey;
        private readonly string _privateKey;
        private readonly string _url;
        /// <summary>
        /// Key and IV are used as raw UTF-8 bytes, so each must encode to exactly 16 bytes for
        /// SM4-CBC, for example a 16-character ASCII string.
        /// </summary>
        private readonly string _sm4Key;
        private readonly string _sm4Iv;
        /// <summary>
        /// Shared by every instance and every request, and created once in the static constructor
        /// so connections are reused instead of opened per call.
        /// </summary>
        private static readonly HttpClient _httpClient;

        /// <summary>
        /// The 120-second timeout applies to each PostAsync, and when it expires the awaited call
        /// throws a TaskCanceledException.
        /// </summary>
        static GzSocialSecurityCard()
        {
            // 创建可重用的 HttpClient 实例
            _httpClient = new HttpClient(new HttpClientHandler())
            {
                Timeout = TimeSpan.FromSeconds(120)
            };
        }

        public GzSocialSecurityCard()
        {
            // Any failure while loading the curve parameters or the configuration is rethrown as
            // InitializationException, with the original kept as the inner exception, so
            // construction has one failure type.
            try
            {
                _ecParams = ECNamedCurveTable.GetByName("sm2p256v1");
                _domainParams = new ECDomainParameters(
                    _ecParams.Curve,
                    _ecParams.G,
                    _ecParams.N,
                    _ecParams.H,
                    _ecParams.GetSeed()
                );
                _sm2Engine = new SM2Engine(new SM3Digest());

                // Each setting falls back to a fixed default string when the config lookup yields
                // null.
                _accessKey = GetSecureConfig("GzOrg_AccessKey") ?? "YOUR_ACCESS_KEY";
                _aaz400 = GetSecureConfig("GzOrg_Aaz400") ?? "YOUR_ORG_CODE";
                // The area code is read from the shared His context and not from the config
                // lookup. It is captured at construction and does not change for this instance
                // afterwards.
                _yab003 = RenneZa.His.Common.His.his.YBCenterCode;
                _publicKey = GetSecureConfig("GzOrg_PublicKey") ?? "YOUR_SM2_PUBLIC_KEY";
                _privateKey = GetSecureConfig("GzOrg_PrivateKey") ?? "YOUR_SM2_PRIVATE_KEY";
                _url = GetSecureConfig("ReqUrl") ?? "http://203.0.113.10:26668/businessInterface/";
                _sm4Key = GetSecureConfig("GzOrg_Sm4Key") ?? "YOUR_SM4_KEY";
                _sm4Iv = GetSecureConfig("GzOrg_Sm4Iv") ?? "YOUR_SM4_IV";
            }
            catch (Exception ex)
            {
                // 统一异常类型
                throw new InitializationException("初始化失败", ex);
            }
        }

        private string GetSecureConfig(string key)
        {
            return null;
        }

        /// <summary>
        /// 卡密码校验
        /// </summary>
        /// <param name="cardNumber">社保卡卡号</param>
        /// <param name="password">社保卡密码</param>
        /// <param name="socialSecurityNo">社会保障号码</param>
        /// <param name="name">姓名</param>
        /// <returns></returns>
        public async Task<VerificationResult> VerifyPasswordAsync(string cardNumber, string password, string socialSecurityNo, string name)
        {
            // All four fields are required. Null, empty or whitespace-only input throws
            // ArgumentException before any timestamp, encryption or network call happens.
            if (string.IsNullOrWhiteSpace(cardNumber))
                throw new ArgumentException("社保卡卡号不能为空", nameof(cardNumber));
            if (string.IsNullOrWhiteSpace(password))
                throw new ArgumentException("社保卡密码不能为空", nameof(password));
            if (string.IsNullOrWhiteSpace(socialSecurityNo))
                throw new ArgumentException("社会保障号码不能为空", nameof(socialSecurityNo));
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("姓名不能为空", nameof(name));

            // timestamp and requestId are captured once and reused in both the signed parameters
            // and the posted form, so both carry identical values.
            var timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            var requestId = GenerateRequestId();
            var inBizParams = new InBizParams
            {
                ClinicCode = _aaz400,
                ClinicName = GenerateBusinessSerialNumber(),
                OperatorId = DateTime.Now.ToString("yyyyMMddHHmmss"),
                OperatorName = RenneZa.His.Common.His.his.UserName,
                AreaCode = _yab003
            };
            //16位sm4加密
            var sm4Password = EncryptWithSM4(password);
            // The password travels in two layers: first as SM4-CBC Base64 in aae135, then the
            // whole JSON that contains it is SM2-encrypted by the next step.
            var bizContent = new
            {
                aac002 = socialSecurityNo,
                aac003 = name,
                aaz500 = cardNumber,
                aae135 = sm4Password
            };
            // SM2 output is 97 bytes longer than the UTF-8 JSON (a 65-byte curve point plus a
            // 32-byte SM3 hash). For example, 120 bytes of JSON give 217 bytes, which is 292
            // Base64 characters.
            var paraBase64 = SM2Encrypt(JsonConvert.SerializeObject(bizContent), _publicKey);
            var outParams = new
            {
                inbizparams = inBizParams,
                para = paraBase64
            };

            // These values must match the form fields that SendRequestAsync posts. bizContent here
            // is a second serialization of the same object passed as the next call's second
            // argument, and Json.NET produces the same text both times, so the signature covers
            // what is sent.
            var requestParameters = new Dictionary<string, string>
            {
                { "accessKey", _accessKey },
                { "bizContent", JsonConvert.SerializeObject(outParams) },
                { "charset", "UTF-8" },
                { "requestId", requestId },
                { "timestamp", timestamp },
                { "version", "1.0" }
            };

            // The response body is returned only on a 2xx status; any other status throws
            // HttpRequestException from EnsureSuccessStatusCode.
            var response = await SendRequestAsync("ss_000001", JsonConvert.SerializeObject(outParams), requestParameters, requestId, timestamp).ConfigureAwait(false);

            return ParseResponse<VerificationResult>(response);
        }

        /// <summary>
        /// 社保卡颁发
        /// </summary>
        /// <param name="encryCard">加密的社保卡信息</param>
        /// <returns></returns>
        public async Task<CardAuthResult> CardAuthAsync(OnlineEncryCard encryCard)
        {
            // Keyword, AreaCode and BusType are required. The remaining card fields are copied as
            // they are and may be null, in which case Json.NET writes null for them inside the
            // encrypted JSON.
            if (encryCard == null) throw new ArgumentNullException("加密社保卡为空");
            if (string.IsNullOrWhiteSpace(encryCard.Keyword)) throw new ArgumentException("关键字为空", nameof(encryCard.Keyword));
            if (string.IsNullOrWhiteSpace(encryCard.AreaCode)) throw new ArgumentException("地区编码为空", nameof(encryCard.AreaCode));
            if (string.IsNullOrWhiteSpace(encryCard.BusType)) throw new ArgumentException("交易类型为空", nameof(encryCard.BusType));

            var timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            var requestId = GenerateRequestId();
            var inBizParams = new InBizParams
            {
                ClinicCode = _aaz400,
                ClinicName = GenerateBusinessSerialNumber(),
                OperatorId = DateTime.Now.ToString("yyyyMMddHHmmss"),
                OperatorName = RenneZa.His.Common.His.his.UserName,
                AreaCode = _yab003
            };
            // The property names of this anonymous object become the JSON keys inside the
            // encrypted para, so renaming one changes what the server receives.
            var bizContent = new
            {
                keyword = encryCard.Keyword,
                regionCode = encryCard.AreaCode,
                busType = encryCard.BusType,
                aac002 = encryCard.IdCardNo,
                aaz500 = encryCard.CardNo,
                remark = encryCard.Remark,
                termcode = encryCard.Termcode,
                subRegion = encryCard.RegionCode,
                yyyyy = encryCard.HospitalYbCode,
                busSerialNo = encryCard.BussinessType
            };
            var paraBase64 = SM2Encrypt(JsonConvert.SerializeObject(bizContent), _publicKey);
            var outParams = new
            {
                inbizparams = inBizParams,
                para = paraBase64
            };

            var requestParameters = new Dictionary<string, string>
            {
                { "accessKey",_accessKey },
                { "bizContent",JsonConvert.SerializeObject(outParams) },
                { "charset", "UTF-8" },
                { "requestId",requestId },
                { "timestamp",timestamp },
                { "version", "1.0"}
            };

            var response = await SendRequestAsync("ss_000001",JsonConvert.SerializeObject(outParams), requestParameters, requestId, timestamp).ConfigureAwait(false);
            return ParseResponse<CardAuthResult>(response);
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="socialSecurityNumber">社会保障号</param>
        /// <param name="name">姓名</param>
        /// <param name="cardNumber">社保卡卡号</param>
        /// <param name="oldPassword">旧密码</param>
        /// <param name="newPassword">新密码</param>
        /// <returns></returns>
        public async Task<RespModifyPassParams> ModifyCardPasswordAsync(string socialSecurityNumber, string name, string cardNumber, string oldPassword, string newPassword)
        {
            if (string.IsNullOrWhiteSpace(socialSecurityNumber))
                throw new ArgumentException("社会保障号码不能为空", nameof(socialSecurityNumber));

            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("姓名不能为空", nameof(name));

            if (string.IsNullOrWhiteSpace(cardNumber))
                throw new ArgumentException("社保卡卡号不能为空", nameof(cardNumber));

            if (string.IsNullOrWhiteSpace(oldPassword))
                throw new ArgumentException("旧密码不能为空", nameof(oldPassword));

            if (string.IsNullOrWhiteSpace(newPassword))
                throw new ArgumentException("新密码不能为空", nameof(newPassword));

            var requestId = GenerateRequestId();
            var timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            var inBizParams = InitInBizParams();
            // Both passwords are SM4-encrypted with the same fixed key and IV, so equal old and
            // new passwords produce identical ciphertexts.
            var modifyParams = new ResqModifyPassParams
            {
                PersonName = socialSecurityNumber,
                MobilePhone = name,
                UserId = cardNumber,
                oldPassword = EncryptWithSM4(oldPassword),
                newPassword = EncryptWithSM4(newPassword)
            };

            var paraBase64 = EncryptPara(JsonConvert.SerializeObject(modifyParams));
            // The JSON is serialized once and reused for both the signature input and the form
            // body, which keeps the two byte-for-byte identical.
            var bizContentJson = JsonConvert.SerializeObject(new
            {
                inbizparams = inBizParams,
                para = paraBase64
            });

            var requestParameters = new Dictionary<string, string>
            {
                { "accessKey",_accessKey },
                { "bizContent",bizContentJson },
                { "charset", "UTF-8" },
                { "requestId",requestId },
                { "timestamp",timestamp },
                { "version", "1.0"}
            };

            var response = await SendRequestAsync("sd_010005", bizContentJson, requestParameters, requestId, timestamp).ConfigureAwait(false);
            return ParseResponse<RespModifyPassParams>(response);
        }

        /// <summary>
        /// Only signParams is signed, while the separate arguments are what get posted. The caller
        /// therefore has to pass the same accessKey, bizContent, requestId and timestamp in both
        /// places, or the signature will not match the body.
        /// </summary>
        private async Task<string> SendRequestAsync(string serviceIdentifier, string bizContentJson, Dictionary<string, string> signParams, string requestId, string timestamp)
        {
            var sign = GenerateSign(signParams);

            // The signed string uses raw values, whereas FormUrlEncodedContent percent-encodes
            // them on the wire; for example, the space in the timestamp is sent as '+'.
            var formData = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "accessKey", _accessKey },
                { "bizContent", bizContentJson },
                { "charset", "UTF-8" },
                { "requestId", requestId },
                { "timestamp", timestamp },
                { "version", "1.0" },
                { "sign", sign }
            });

            var response = await _httpClient.PostAsync(GetFullUrl(serviceIdentifier), formData).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        }

        private T ParseResponse<T>(string response)
        {
            // A response without response_code, or with any value other than "000000", throws
            // ResponseException with response_msg and the code, which is null when the field is
            // missing.
            var jsonResponse = JsonConvert.DeserializeObject<JObject>(response);
            if (jsonResponse["response_code"]?.ToString() != "000000")
            {
                throw new ResponseException($"业务失败：{jsonResponse["response_msg"]}", jsonResponse["response_code"]?.ToString());
            }

            // outdata under outbizparams is expected to be Base64 SM2 ciphertext for this client's
            // key. A missing value reaches SM2Decrypt as null and throws ArgumentNullException
            // there.
            var outBizParams = jsonResponse["outbizparams"]?["outdata"]?.ToString();
            return JsonConvert.DeserializeObject<T>(SM2Decrypt(outBizParams, _privateKey));
        }

        private string GetFullUrl(string serviceIdentifier)
        {
            // This is plain concatenation, so _url must end with '/' for the service code to
            // become its own path segment, e.g. a base ending in "/" plus "sd_010005".
            return _url + serviceIdentifier;
        }

        private string GenerateRequestId()
        {
            // Format "N" gives 32 hex digits with no hyphens, and keeping the first 20 yields a
            // 20-character id.
            return Guid.NewGuid().ToString("N").Substring(0, 20);
        }

        private string GenerateBusinessSerialNumber()
        {
            DateTime now = DateTime.Now;
            // The organization code is followed by a 14-digit local time and the fixed suffix
            // "001", so two calls within the same second return the same value.
            return _aaz400 + now.ToString("yyyyMMddHHmmss") + "001";
        }

        private string EncryptPara(string paraJson)
        {
            return SM2Encrypt(paraJson, _publicKey);
        }

        private string GenerateSign(Dictionary<string, string> parameters)
        {
            // Keys are ordered by ordinal comparison. For the six request fields this gives
            // accessKey=…&bizContent=…&charset=UTF-8&requestId=…&timestamp=…&version=1.0, and that
            // string is signed with SM2 over SM3.
            var sortedParameters = new SortedDictionary<string, string>(parameters, StringComparer.Ordinal);

            var stringBuilder = new StringBuilder();
            foreach (var item in sortedParameters)
            {
                // An empty or null value drops the whole pair from the signed string, even though
                // the form still sends that field.
                if (!string.IsNullOrEmpty(item.Value))
                {
                    if (stringBuilder.Length > 0)
                    {
                        stringBuilder.Append('&');
                    }
                    stringBuilder.AppendFormat("{0}={1}", item.Key, item.Value);
                }
            }

            var data = stringBuilder.ToString();
            return SM2Sign(data, _privateKey);
        }

        private string SM2Encrypt(string plainText, string publicKeyBase64)
        {
            // The null checks run outside the try, so they surface as ArgumentNullException. Every
            // failure inside the try, including the InvalidKeyException below, is rewrapped as
            // CryptoException.
            if (string.IsNullOrEmpty(publicKeyBase64))
                throw new ArgumentNullException(nameof(publicKeyBase64));

            if (string.IsNullOrEmpty(plainText))
                throw new ArgumentNullException(nameof(plainText));

            try
            {
                var publicKeyBytes = Convert.FromBase64String(publicKeyBase64);
                // The as cast yields null for a key that parses but is not an EC public key, and
                // the next check turns that into InvalidKeyException.
                var publicKey = PublicKeyFactory.CreateKey(publicKeyBytes) as ECPublicKeyParameters;

                if (publicKey == null)
                    throw new InvalidKeyException("无效的公钥格式");

                var engine = new SM2Engine(new SM3Digest());
                // A fresh random source makes each encryption of the same text produce different
                // ciphertext.
                engine.Init(true, new ParametersWithRandom(publicKey, new SecureRandom()));

                var plainBytes = Encoding.UTF8.GetBytes(plainText);
                var encryptedBytes = engine.ProcessBlock(plainBytes, 0, plainBytes.Length);

                return Convert.ToBase64String(encryptedBytes);
            }
            catch (Exception ex)
            {
                throw new CryptoException("SM2加密失败", ex);
            }
        }

        private string SM2Sign(string sourceData, string privateKeyBase64)
        {
            if (string.IsNullOrEmpty(privateKeyBase64))
                throw new ArgumentNullException(nameof(privateKeyBase64));

            if (string.IsNullOrEmpty(sourceData))
                throw new ArgumentNullException(nameof(sourceData));

            try
            {
                var privateKeyBytes = Convert.FromBase64String(privateKeyBase64);
                var privateKey = PrivateKeyFactory.CreateKey(privateKeyBytes) as ECPrivateKeyParameters;

                if (privateKey == null)
                    throw new InvalidKeyException("无效的私钥格式");

                var signer = new SM2Signer(new SM3Digest());
                // Because of the random source, signatures for identical input differ between
                // calls.
                signer.Init(true, new ParametersWithRandom(privateKey, new SecureRandom()));

                var dataBytes = Encoding.UTF8.GetBytes(sourceData);
                signer.BlockUpdate(dataBytes, 0, dataBytes.Length);

                var signature = signer.GenerateSignature();
                return Convert.ToBase64String(signature);
            }
            catch (Exception ex)
            {
                throw new CryptoException("SM2签名失败", ex);
            }
        }

        private string SM2Decrypt(string cipherTextBase64, string privateKeyBase64)
        {
            if (string.IsNullOrEmpty(privateKeyBase64))
                throw new ArgumentNullException(nameof(privateKeyBase64));

            if (string.IsNullOrEmpty(cipherTextBase64))
                throw new ArgumentNullException(nameof(cipherTextBase64));

            try
            {
                var privateKeyBytes = Convert.FromBase64String(privateKeyBase64);
                var privateKey = PrivateKeyFactory.CreateKey(privateKeyBytes) as ECPrivateKeyParameters;

                if (privateKey == null)
                    throw new InvalidKeyException("无效的私钥格式");

                var engine = new SM2Engine(new SM3Digest());
                // Decryption needs no randomness, so the private key is passed directly.
                // Ciphertext that fails the engine's SM3 integrity check throws, and that
                // exception is wrapped as CryptoException.
                engine.Init(false, privateKey);

                var cipherBytes = Convert.FromBase64String(cipherTextBase64);
                var decryptedBytes = engine.ProcessBlock(cipherBytes, 0, cipherBytes.Length);

                return Encoding.UTF8.GetString(decryptedBytes);
            }
            catch (Exception ex)
            {
                throw new CryptoException("SM2解密失败", ex);
            }
        }

        private string EncryptWithSM4(string password)
        {
            return SM4Encrypt(password, _sm4Key, _sm4Iv);
        }

        private string SM4Encrypt(string data, string key, string iv)
        {
            // Unlike the SM2 helpers, this method does not wrap exceptions. A key or IV of the
            // wrong length surfaces directly as the library's ArgumentException from Init.
            if (string.IsNullOrEmpty(data))
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException(nameof(key));
            }

            if (string.IsNullOrEmpty(iv))
            {
                throw new ArgumentNullException(nameof(iv));
            }

            // The key and IV are the raw UTF-8 bytes of the strings and are not decoded from hex
            // or Base64.
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            byte[] ivBytes = Encoding.UTF8.GetBytes(iv);
            byte[] dataBytes = Encoding.UTF8.GetBytes(data);

            IBlockCipherPadding padding = new Pkcs7Padding();
            PaddedBufferedBlockCipher cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new SM4Engine()), padding);
            ParametersWithIV keyParamWithIv = new ParametersWithIV(new KeyParameter(keyBytes), ivBytes);

            cipher.Init(true, keyParamWithIv);

            // PKCS7 always adds padding, so the output length rounds up to the next multiple of
            // 16. A 6-byte password gives 16 bytes (24 Base64 characters) and a 16-byte one gives
            // 32. GetOutputSize sizes the buffer exactly, so no trailing zero bytes get encoded.
            byte[] encryptedData = new byte[cipher.GetOutputSize(dataBytes.Length)];
            int outputLen = cipher.ProcessBytes(dataBytes, 0, dataBytes.Length, encryptedData, 0);
            cipher.DoFinal(encryptedData, outputLen);

            return Convert.ToBase64String(encryptedData);
        }

        /// <summary>
        /// A new block is built on each call, so ClinicName and OperatorId reflect the current
        /// second. It carries the same fields as the blocks the other two operations build inline.
        /// </summary>
        private InBizParams InitInBizParams()
        {
            return new InBizParams()
            {
                ClinicCode = _aaz400,
                ClinicName = GenerateBusinessSerialNumber(),
                OperatorId = DateTime.Now.ToString("yyyyMMddHHmmss"),
                OperatorName = RenneZa.His.Common.His.his.UserName,
                AreaCode = _yab003
            };
        }
    }
}
