#!/usr/bin/env python3
"""Excluded.props of a merge: keep only the files excluded in every given revision, then the fixpoint adds what fails.
usage: mergeexcl.py PATH REV1 REV2 ...   (run from repo root)"""
import re, subprocess, sys
path = sys.argv[1]
sets = []
lines = {}
for rev in sys.argv[2:]:
    txt = subprocess.run(["git", "show", f"{rev}:{path}"], capture_output=True, text=True).stdout
    s = set()
    for m in re.finditer(r'^(\s*<(?:Compile|Page) Remove="([^"]+)" />.*)$', txt, re.M):
        s.add(m.group(2)); lines[m.group(2)] = m.group(1)
    sets.append(s)
keep = set.intersection(*sets)
out = ["<Project>", "  <ItemGroup>"] + [lines[f] for f in sorted(keep)] + ["  </ItemGroup>", "</Project>", ""]
open(path, "w").write("\n".join(out))
print(len(keep), "kept")
