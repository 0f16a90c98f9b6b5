/* Stand-in for CTGetPdt.dll (not a part of the program): CTReleaseSupportedProducts. The program
   asks for all products, so no list is ever filled here and nothing is left to free. */
#include <stdint.h>
#include <stddef.h>

typedef struct
{
    uint32_t dwReserved, dwCount;
    void *pCTProductInfoArray;
    uint32_t dwSizePerArrayElement;
} collection;

uint32_t CTReleaseSupportedProducts(collection *products)
{
    products->dwCount = 0;
    products->pCTProductInfoArray = NULL;
    return 0;
}
