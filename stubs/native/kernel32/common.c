/* Stand-in for the Windows system library kernel32.dll: only the functions the program calls.
 * CopyMemory (015 Common Utility): copies size bytes from src to dest. */
#include <string.h>

void CopyMemory(void *dest, const void *src, int size) { if (size > 0) memmove(dest, src, (size_t)size); }
