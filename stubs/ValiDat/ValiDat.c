/*
 * ValiDat.c - stand-in of ValiDat.dll ("normalisation and validation of data
 * and conversion to UTF-8") for this project.
 *
 * The original library is not available. This file is compiled by gcc into
 * libValiDat.so during the build of wiztypes; Mono resolves
 * DllImport("ValiDat.dll") to libValiDat.so beside wiztypes.dll.
 *
 * Only the functions the project calls are here: ValidateTextData and
 * ReadQWORD (ReadRecQWORD is declared in wdbdefs.cs but never called).
 * Text arrives already as UTF-8 (Mono marshals LPStr as UTF-8 on Linux), so
 * normalisation here is trimming white space at both ends.
 */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define VALID_OK         0u
#define VALID_WARNING    1u
#define VALID_ERROR      2u
#define VALID_UNEXPECTED 3u

/* ---- ValidateTextData ---------------------------------------------------- */

/* Writes a formatted one-line reason into buf (NUL-terminated within max). */
static void report(char *buf, int32_t max, const char *fmt, ...)
{
    va_list ap;

    if (buf == NULL || max <= 0)
        return;
    va_start(ap, fmt);
    vsnprintf(buf, (size_t)max, fmt, ap);
    va_end(ap);
}

static int is_blank(char c)
{
    return c == ' ' || c == '\t' || c == '\r' || c == '\n' || c == '\v' || c == '\f';
}

/* Header field name: printable ASCII 33..126 except ':'. */
static int check_header_name(const char *s, size_t len, char *rep, int32_t max)
{
    for (size_t i = 0; i < len; i++) {
        unsigned char c = (unsigned char)s[i];
        if (c == ' ' || c == '\t')
            report(rep, max, "A header name must not contain spaces.");
        else if (c == ':')
            report(rep, max, "The character ':' is not allowed in a header name.");
        else if (c < 33 || c > 126)
            report(rep, max, "The character 0x%02X is not allowed in a header name.", c);
        else
            continue;
        return 0;
    }
    return 1;
}

/* Domain: dot-separated labels of 1..63 letters, digits and '-', no '-' at either end. */
static int is_domain(const char *s, size_t len)
{
    size_t start = 0;

    for (size_t i = 0; i <= len; i++) {
        if (i < len && s[i] != '.') {
            unsigned char c = (unsigned char)s[i];
            if (!((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') ||
                  (c >= '0' && c <= '9') || c == '-'))
                return 0;
            continue;
        }
        size_t n = i - start;       /* label s[start..i) */
        if (n < 1 || n > 63 || s[start] == '-' || s[i - 1] == '-')
            return 0;
        start = i + 1;
    }
    return 1;
}

/* Address local@domain or bare domain. */
static int is_address_or_domain(const char *s, size_t len)
{
    const char *at = memchr(s, '@', len);

    if (at == NULL)
        return is_domain(s, len);
    size_t local = (size_t)(at - s);
    if (local == 0 || memchr(at + 1, '@', len - local - 1) != NULL)
        return 0;
    for (size_t i = 0; i < local; i++) {
        unsigned char c = (unsigned char)s[i];
        if (c < 33 || c > 126 || strchr("@<>(),;:\"[]\\", c) != NULL)
            return 0;
    }
    return is_domain(at + 1, len - local - 1);
}

uint32_t ValidateTextData(const char *sHeader, const char *sValue, char *sValueOut,
                          int32_t iMaxV, char *sReport, int32_t iMaxR)
{
    const char *hdr = sHeader ? sHeader : "";
    const char *val = sValue ? sValue : "";
    size_t len;

    if (sReport != NULL && iMaxR > 0)
        sReport[0] = '\0';
    if (sValueOut == NULL || iMaxV <= 0) {
        report(sReport, iMaxR, "No room for the normalised value.");
        return VALID_UNEXPECTED;
    }

    /* Normalise: trim white space at both ends, copy (truncated) to the output. */
    while (is_blank(*val))
        val++;
    len = strlen(val);
    while (len > 0 && is_blank(val[len - 1]))
        len--;
    size_t n = len < (size_t)iMaxV - 1 ? len : (size_t)iMaxV - 1;
    memcpy(sValueOut, val, n);
    sValueOut[n] = '\0';

    if (len == 0) {
        report(sReport, iMaxR, "The value is empty.");
        return VALID_ERROR;
    }
    if (len > (size_t)iMaxV - 1) {
        report(sReport, iMaxR, "The value is too long (%zu characters, at most %d allowed).",
               len, iMaxV - 1);
        return VALID_ERROR;
    }

    if (strcmp(hdr, "::HDRLIST::") == 0) {
        if (!check_header_name(val, len, sReport, iMaxR))
            return VALID_ERROR;
    } else if (strcmp(hdr, "::MAIL FROM::") == 0 || strcmp(hdr, "::RCPT TO::") == 0) {
        if (!is_address_or_domain(val, len)) {
            report(sReport, iMaxR, "The value is not a valid e-mail address or domain.");
            return VALID_ERROR;
        }
    }
    return VALID_OK;
}

/* ---- ReadQWORD ----------------------------------------------------------- */

typedef struct {
    uint32_t Data1;
    uint16_t Data2;
    uint16_t Data3;
    uint8_t  Data4[8];
} GUID;

/* VARIANT as 24 bytes: vt at offset 0, value at offset 8. */
typedef struct {
    uint16_t vt;
    uint16_t reserved[3];
    union {
        uint64_t ull;
        int64_t  ll;
        uint32_t ul;
        int32_t  l;
        void    *p;
    } v;
    uint64_t pad;
} VARIANT;

_Static_assert(sizeof(VARIANT) == 24, "VARIANT must be 24 bytes");

enum { VT_I4 = 3, VT_DISPATCH = 9, VT_UNKNOWN = 13, VT_I8 = 20, VT_UI4 = 19, VT_UI8 = 21 };

/* IWDBCollection vtable: the three IUnknown slots, then the members in order. */
typedef struct IWDBCollection IWDBCollection;
typedef struct {
    int32_t  (*QueryInterface)(IWDBCollection *self, const GUID *riid, void **ppv);
    uint32_t (*AddRef)(IWDBCollection *self);
    uint32_t (*Release)(IWDBCollection *self);
    int32_t  (*get_Count)(IWDBCollection *self, int32_t *pCount);
    int32_t  (*get_Item)(IWDBCollection *self, int32_t index, VARIANT *pResult);
} IWDBCollectionVtbl;
struct IWDBCollection {
    const IWDBCollectionVtbl *lpVtbl;
};

/* {ec3efbb6-9634-471c-8937-475941fff1d3} */
static const GUID IID_IWDBCollection = {
    0xec3efbb6, 0x9634, 0x471c, { 0x89, 0x37, 0x47, 0x59, 0x41, 0xff, 0xf1, 0xd3 }
};

uint32_t ReadQWORD(void *pUnk, uint32_t uIdx, uint64_t *uVal)
{
    IWDBCollection *unk = pUnk, *col = NULL;
    int32_t count = 0;
    uint32_t rc = VALID_OK;
    VARIANT var;

    if (unk == NULL || uVal == NULL)
        return VALID_UNEXPECTED;
    if (unk->lpVtbl->QueryInterface(unk, &IID_IWDBCollection, (void **)&col) != 0 || col == NULL)
        return VALID_UNEXPECTED;

    memset(&var, 0, sizeof(var));
    if (col->lpVtbl->get_Count(col, &count) != 0)
        rc = VALID_UNEXPECTED;
    else if (count < 0 || uIdx >= (uint32_t)count)
        rc = VALID_ERROR;
    else if (col->lpVtbl->get_Item(col, (int32_t)uIdx, &var) != 0)
        rc = VALID_UNEXPECTED;
    else {
        switch (var.vt) {
        case VT_UI8: *uVal = var.v.ull; break;
        case VT_I8:  *uVal = (uint64_t)var.v.ll; break;
        case VT_UI4: *uVal = var.v.ul; break;
        case VT_I4:  *uVal = (uint64_t)(int64_t)var.v.l; break;
        default:
            /* An interface result holds a reference: give it back. */
            if ((var.vt == VT_UNKNOWN || var.vt == VT_DISPATCH) && var.v.p != NULL)
                ((IWDBCollection *)var.v.p)->lpVtbl->Release(var.v.p);
            rc = VALID_ERROR;
            break;
        }
    }
    col->lpVtbl->Release(col);
    return rc;
}
