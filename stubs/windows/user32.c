/* Stand-in for the Windows user32.dll call that src/Borland/Vcl/Units/Windows.cs imports, built
   as libuser32.dll.so. There are no Windows windows here. */

/* No window of any class or name exists, so there is none to find. */
unsigned int FindWindow(const char *lpClassName, const char *lpWindowName)
{
    (void) lpClassName;
    (void) lpWindowName;
    return 0;
}
