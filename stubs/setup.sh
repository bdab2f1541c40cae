#!/bin/sh
# Builds the native stand-ins into stubs/lib, and seeds the registry value that Windows holds
# and Mono's registry lacks (HKCU Control Panel\Desktop\WindowMetrics "Shell Icon Size").
set -e
cd "$(dirname "$0")"
mkdir -p lib
gcc -shared -fPIC -o lib/libkernel32.so kernel32.c $(pkg-config --cflags --libs glib-2.0)
gcc -shared -fPIC -o lib/libshell32.so shell32.c
gcc -shared -fPIC -o lib/libuser32.so user32.c
csharp -e 'var k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Control Panel\Desktop\WindowMetrics"); if (k.GetValue("Shell Icon Size") == null) k.SetValue("Shell Icon Size", "32");'
