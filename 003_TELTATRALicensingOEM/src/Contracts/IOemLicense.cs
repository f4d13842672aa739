/*
 * Contract for reading license flags and integers by product code.
 */
using System;

namespace TELTATRA.Licensing.OEM.Contracts
{
    public interface IOemLicense:IDisposable
    {
        bool GetBool(int productCode);

        int GetInt(int startIndex, int offsetIndex);

       
    }

}
