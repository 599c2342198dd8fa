#!/usr/bin/env bash
# Builds every project and runs the tests under Mono; prints "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build VariableDescriptionServices.slnx -nologo -v:q || { echo "0 passed, 1 failed"; exit 1; }
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
mono "$runner" tests/bin/Debug/net48/VariableDescriptionServices.Tests.dll -xml tests/bin/results.xml -noshadow
python3 - <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse("tests/bin/results.xml").getroot().find("assembly")
passed, failed = int(a.get("passed")), int(a.get("failed")) + int(a.get("errors", 0))
print(f"{passed} passed, {failed} failed")
sys.exit(1 if failed or not passed else 0)
PY
