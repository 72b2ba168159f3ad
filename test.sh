#!/bin/bash
# Builds the whole solution and runs the tests under Mono.
set -eu
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build AccessControl.slnx -v q -clp:NoSummary
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
cd tests/Tests/bin
rm -f test-AccessManager.db
set +e
mono "$runner" Tests.dll -noshadow -xml ../../../test-results.xml | tee /tmp/xunit-out.txt
rc=${PIPESTATUS[0]}
set -e
line=$(grep -E 'Total: [0-9]+' /tmp/xunit-out.txt | tail -1)
total=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
skipped=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed, $skipped skipped"
exit $rc
