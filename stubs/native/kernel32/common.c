/* Stand-in for the Windows system library kernel32.dll: only the functions the program calls.
 * RtlMoveMemory (015 Common Utility.CopyMemory): copies size bytes from src to dest. */
#include <string.h>

void RtlMoveMemory(void *dest, const void *src, int size) { if (size > 0) memmove(dest, src, (size_t)size); }
