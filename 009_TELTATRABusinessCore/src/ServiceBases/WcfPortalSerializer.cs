/*
 * Converts portal messages to and from deflate-compressed binary XML using
 * `DataContractSerializer` with `WcfPortalDataContractResolver`. `Run.Execute` decides whether the
 * work runs in the background. Serialize clears `IsReadOnly` on a read-only return object inside a
 * response before writing, and Deserialize sets it again after reading.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml;
using Csla.Server.Hosts.WcfChannel;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.ServiceBases
{
    public static class WcfPortalSerializer
    {
        public static async Task<T> Deserialize<T>(byte[] byteArray, bool runInBackground)
        {
            return await Run.Execute(runInBackground, () =>
            {
                var ser = new DataContractSerializer(typeof(T), new DataContractSerializerSettings
                {
                    DataContractResolver = new WcfPortalDataContractResolver()
                });

                using (var ms = new MemoryStream(byteArray))
                using (var zip = new DeflateStream(ms, CompressionMode.Decompress))
                using (var reader = XmlDictionaryReader.CreateBinaryReader(zip, XmlDictionaryReaderQuotas.Max))
                {
                    var result = (T)ser.ReadObject(reader);

                    if (result is WcfResponse response)
                        if (response.Result is Csla.Server.DataPortalResult dr)
                            if (dr.ReturnObject is IReadOnly ro)
                                ro.IsReadOnly = true;

                    return result;
                }
            });
        }

        /// <summary>
        /// The caller owns the returned stream. Its position is left at the end, so callers use
        /// `ToArray` or set `Position` before reading.
        /// </summary>
        public static async Task<MemoryStream> Serialize<T>(T data, bool runInBackground, Action<T> beforeSerializing)
        {
            return await Run.Execute(runInBackground, () =>
            {
                // The hook runs before the read-only flag is cleared and before any bytes are
                // written.
                beforeSerializing?.Invoke(data);

                if (data is WcfResponse response)
                    if (response.Result is Csla.Server.DataPortalResult dr)
                        if (dr.ReturnObject is IReadOnly ro)
                            ro.IsReadOnly = false;

                var ser = new DataContractSerializer(data.GetType(), new DataContractSerializerSettings
                {
                    DataContractResolver = new WcfPortalDataContractResolver()
                });

                var ms = new MemoryStream();
                // `leaveOpen` keeps `ms` usable after the deflate stream is disposed, and that
                // disposal writes the final compressed bytes.
                using (var zip = new DeflateStream(ms, CompressionMode.Compress, true))
                using (var writer = XmlDictionaryWriter.CreateBinaryWriter(zip))
                {
                    ser.WriteObject(writer, data);
                    writer.Flush();
                }

                return ms;
            });
        }
    }
}
