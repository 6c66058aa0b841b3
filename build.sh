#!/usr/bin/env bash
# Builds everything into bin/ (tests into tests/bin/) and runs all tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
mkdir -p bin tests/bin
for lib in user32 shell32 ole32 Gdi32 MAPI32.DLL; do
	gcc -shared -fPIC -o bin/lib$lib.so stubs/WinShell/winshell.c
	cp bin/lib$lib.so tests/bin/
done
dotnet build QuavoLix.sln -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
rm -f tests/bin/results.xml
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/QuavoLix.Tests.dll \
	-parallel none -noshadow -noappdomain -xml tests/bin/results.xml || status=$?
sed -n 's/.*<assembly [^>]*passed="\([0-9]*\)" failed="\([0-9]*\)" skipped="\([0-9]*\)".*/Tests: \1 passed, \2 failed, \3 skipped/p' tests/bin/results.xml
exit ${status:-0}
