using System;

namespace TalbeVik.Playground.Api
{
    /// <summary>
    /// Where to upload a file by form POST, and the signed fields to send with it.
    /// </summary>
    [Serializable]
    internal class DirectUploadResponse
    {
        public string url;
        public Field[] fields;

        [Serializable]
        public class Field
        {
            public string key;
            public string value;
        }
    }
}
