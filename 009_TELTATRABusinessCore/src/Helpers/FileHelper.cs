namespace TELTATRA.BusinessCore.Helpers
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using BusinessCore.Interfaces;
    using BusinessCore.MessageData;

    public class FileHelper : IFileHelper
    {
        /// <summary>
        ///     Loads a file, if found, from the filesystem.
        /// </summary>
        /// <returns>A result containing the file's bytes, or an error message if the file could not be read.</returns>
        public async Task<GenericResult<byte[]>> LoadFile(string path)
        {
            try
            {
                var fileData = await Task.Run(() => System.IO.File.ReadAllBytes(path), CancellationToken.None);
                return new GenericResult<byte[]>(fileData);
            }
            catch (Exception ex)
            {
                ex.LogException(0, "Unable to read file " + path);

                return new GenericResult<byte[]>()
                {
                    Error = "Unable to read file: " + ex.Message
                };
            }
        }
    }
}
