#!/usr/bin/env bash
# Runs Debian's aapt on the app's Android resources and turns the R.java it writes into C#:
# _Microsoft.Android.Resource.Designer.ResourceConstant with nested Id, Layout, String, ... classes.
set -e
cd "$(dirname "$0")"
out="$1"
mkdir -p "$out"
aapt package -f -m -M src/PCRDroid/AndroidManifest.xml -S src/PCRDroid/Resources \
  -I /usr/share/android-framework-res/framework-res.apk -J "$out"
{
  sed -e 's/^package .*;/namespace _Microsoft.Android.Resource.Designer {/' \
      -e 's/public final class R {/public partial class ResourceConstant {/' \
      -e 's/public static final class \(.\)/public static class \u\1/' \
      -e 's/public static final int /public const int /' "$(find "$out" -name R.java)"
  echo '}'
  echo 'namespace PCRDroid { public class Resource : _Microsoft.Android.Resource.Designer.ResourceConstant { } }'
} > "$out/Resource.Designer.cs"
