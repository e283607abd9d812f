// Stand-in for the Xperix fingerprint-reader SDK (UFScanner/UFMatcher; a native device library that
// no registry serves). Plain stand-in with only the members the service calls: no reader is
// attached here, so the manager starts with an empty scanner list (Scanners[i] is null) and a
// capture never runs. The matcher compares templates byte for byte (the SDK's own matching
// algorithm is not rebuilt): two templates match only when they are identical.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Xperix
{
    public enum UFS_STATUS
    {
        OK = 0,
        ERROR = -1,
        ERR_NO_SCANNER = -2
    }

    public enum UFM_STATUS
    {
        OK = 0,
        ERROR = -1
    }

    public class UFScanner
    {
        public int nTemplateType { get; set; }

        public void ClearCaptureImageBuffer()
        {
        }

        public UFS_STATUS CaptureSingleImage()
        {
            return UFS_STATUS.ERR_NO_SCANNER;
        }

        public UFS_STATUS ExtractEx(int nBufferSize, byte[] aTemplate, out int nTemplateSize, out int nQuality)
        {
            nTemplateSize = 0;
            nQuality = 0;
            return UFS_STATUS.ERR_NO_SCANNER;
        }
    }

    public class UFScannerManager
    {
        private readonly List<UFScanner> _lstScanners = new List<UFScanner>();

        public UFScannerManager(ISynchronizeInvoke oOwner)
        {
            Scanners = new ScannerList(_lstScanners);
        }

        public ScannerList Scanners { get; }

        public UFS_STATUS Init()
        {
            _lstScanners.Clear();
            return UFS_STATUS.OK;
        }

        public UFS_STATUS Uninit()
        {
            _lstScanners.Clear();
            return UFS_STATUS.OK;
        }

        /// <summary>The attached scanners; an index with no scanner gives null.</summary>
        public class ScannerList
        {
            private readonly List<UFScanner> _lstScanners;

            internal ScannerList(List<UFScanner> lstScanners)
            {
                _lstScanners = lstScanners;
            }

            public int Count => _lstScanners.Count;

            public UFScanner this[int nIndex] => nIndex >= 0 && nIndex < _lstScanners.Count ? _lstScanners[nIndex] : null;
        }
    }

    public class UFMatcher
    {
        public UFM_STATUS InitResult { get; } = UFM_STATUS.OK;

        public int nTemplateType { get; set; }

        public UFM_STATUS Verify(byte[] aTemplate1, int nSize1, byte[] aTemplate2, int nSize2, out bool bMatch)
        {
            bMatch = false;
            if (aTemplate1 == null || aTemplate2 == null || nSize1 < 0 || nSize2 < 0 || nSize1 > aTemplate1.Length || nSize2 > aTemplate2.Length)
            {
                return UFM_STATUS.ERROR;
            }
            bMatch = nSize1 > 0 && nSize1 == nSize2 && aTemplate1.AsSpan(0, nSize1).SequenceEqual(aTemplate2.AsSpan(0, nSize2));
            return UFM_STATUS.OK;
        }

        public UFM_STATUS Identify(byte[] aTemplate, int nSize, byte[][] aTemplates, int[] aSizes, int nCount, int nSecurityLevel, out int nMatchIndex)
        {
            nMatchIndex = -1;
            if (aTemplates == null || aSizes == null || nCount > aTemplates.Length || nCount > aSizes.Length)
            {
                return UFM_STATUS.ERROR;
            }
            for (int i = 0; i < nCount; i++)
            {
                UFM_STATUS eStatus = Verify(aTemplate, nSize, aTemplates[i], aSizes[i], out bool bMatch);
                if (eStatus != UFM_STATUS.OK)
                {
                    return eStatus;
                }
                if (bMatch)
                {
                    nMatchIndex = i;
                    break;
                }
            }
            return UFM_STATUS.OK;
        }
    }
}
