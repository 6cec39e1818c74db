#!/bin/sh
# Builds the DoJa 5.1 stand-in (the iappli Development Kit can't be had):
# compiles src/ (the com.nttdocomo stand-in classes and launcher.Launcher)
# into lib/profile/DoJa-5.1/doja_classes.zip, where TRS's javac and
# preverify look for it. Needs javac and jar (JDK 8 or later) on PATH.
set -e
cd "$(dirname "$0")"
out=lib/profile/DoJa-5.1
tmp=$(mktemp -d)
trap 'rm -rf "$tmp"' EXIT
javac --release 8 -nowarn -d "$tmp" $(find src -name '*.java')
mkdir -p "$out"
rm -f "$out/doja_classes.zip"
jar --create --no-manifest --file "$out/doja_classes.zip" -C "$tmp" .
