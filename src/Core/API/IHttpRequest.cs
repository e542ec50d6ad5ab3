/*
 * Declares an explicitly started HTTP request exposing its body, status, error and progress; as an
 * IEnumerator it can be yielded from a coroutine.
 */
using System;
using System.Collections;
using System.IO;

namespace Belsavel.Core.API
{
    public interface IHttpRequest : IDisposable, IEnumerator
    {
        MemoryStream ByteStream { get; }
        byte[] Bytes { get; }
        string ErrorMessage { get; }
        int StatusCode { get; }

        bool HasError { get; }
        float Progress { get; }

        void Start();
    }
}
