/*
 * Permission bit values for a PDF writer, plus one AES-256 encryption value. ALLOW_PRINTING
 * includes the ALLOW_DEGRADED_PRINTING bit and adds bit 11.
 */
namespace CyneLor.Model
{
    public enum PdfWriter
    {
        markAll = 0x0,

        ALLOW_PRINTING = 1 << 2 | 1 << 11,//0x804

        ALLOW_MODIFY_CONTENTS = 1 << 3,//8
        ALLOW_COPY = 1 << 4,//16
        ALLOW_MODIFY_ANNOTATIONS = 1 << 5,//32
        ALLOW_FILL_IN = 1 << 8,//256
        ALLOW_SCREENREADERS = 1 << 9,//512
        ALLOW_ASSEMBLY = 1 << 10,//1024

        ALLOW_DEGRADED_PRINTING = 1 << 2,//4

        ENCRYPTION_AES_256 = 3,
    }
}
