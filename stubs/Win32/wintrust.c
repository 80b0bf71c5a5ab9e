/*
 * Stand-in for WinTrust.dll / Crypt32.dll (WinVerifyTrust, CryptQueryObject, CryptMsgGetParam,
 * CryptMsgClose, CertCloseStore) as the update library calls them. There is no trust provider
 * here, so no file is ever found signed: the signature check stays in force and refuses.
 */
#include <errno.h>
#include <stddef.h>

#define TRUST_E_NOSIGNATURE 0x800B0100u
#define TRUST_E_SUBJECT_FORM_UNKNOWN 0x800B0003u
#define WTD_CHOICE_FILE 1u

/* The leading fields of WINTRUST_DATA, up to the union choice. */
typedef struct {
    unsigned int cbStruct;
    void *pPolicyCallbackData;
    void *pSIPClientData;
    unsigned int dwUIChoice;
    unsigned int fdwRevocationChecks;
    unsigned int dwUnionChoice;
    void *pFile;
} wintrust_data_head;

unsigned int WinVerifyTrust(void *hwnd, void *pgActionID, void *pWVTData)
{
    wintrust_data_head *data = (wintrust_data_head *) pWVTData;
    (void) hwnd; (void) pgActionID;
    if (data == NULL || data->dwUnionChoice != WTD_CHOICE_FILE || data->pFile == NULL)
        return TRUST_E_SUBJECT_FORM_UNKNOWN;
    errno = ENOENT;
    return TRUST_E_NOSIGNATURE;
}

int CryptQueryObject(unsigned int dwObjectType, const void *pvObject, unsigned int dwExpectedContentTypeFlags,
                     unsigned int dwExpectedFormatTypeFlags, unsigned int dwFlags, void **pdwMsgAndCertEncodingType,
                     void **pdwContentType, void **pdwFormatType, void **phCertStore, void **phMsg, void **ppvContext)
{
    (void) dwObjectType; (void) pvObject; (void) dwExpectedContentTypeFlags;
    (void) dwExpectedFormatTypeFlags; (void) dwFlags;
    void **outs[] = { pdwMsgAndCertEncodingType, pdwContentType, pdwFormatType, phCertStore, phMsg, ppvContext };
    for (size_t i = 0; i < sizeof outs / sizeof outs[0]; i++)
        if (outs[i] != NULL)
            *outs[i] = NULL;
    errno = ENOENT;
    return 0;
}

int CryptMsgGetParam(void *hCryptMsg, unsigned int dwParamType, int dwIndex, void *pvData, unsigned int *pcbData)
{
    (void) dwParamType; (void) dwIndex; (void) pvData;
    if (pcbData != NULL)
        *pcbData = 0;
    errno = hCryptMsg == NULL ? EINVAL : ENOENT;
    return 0;
}

int CryptMsgClose(void *hCryptMsg)
{
    return hCryptMsg != NULL;
}

int CertCloseStore(void *hCertStore, unsigned int dwFlags)
{
    (void) dwFlags;
    return hCertStore != NULL;
}
