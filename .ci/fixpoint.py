#!/usr/bin/env python3
"""Build a project; exclude every source file with an error; repeat until it builds.
usage: python3 .ci/fixpoint.py PROJECT.csproj [--keep | --try PREFIX...]   (run from the repo root)
--keep: start from the current Excluded.props (else from nothing excluded)
--try PREFIX...: start from the current list but re-include files under these prefixes
Writes Excluded.props beside the project."""
import os, re, subprocess, sys, collections
root = os.getcwd()
proj = sys.argv[1]
projdir = os.path.dirname(os.path.abspath(proj))
excl_path = os.path.join(projdir, "Excluded.props")
ERR = re.compile(r"^\s*(\S.*?)\((\d+),(\d+)\): error (\w+): (.*?)(?: \[[^\]]*\])?$")
ERR2 = re.compile(r"^\s*(\S.*?): error (\w+): (.*?)(?: \[[^\]]*\])?$")
def read_excl():
    d = {}
    if os.path.exists(excl_path):
        for m in re.finditer(r'<(Compile|Page) Remove="\.\./([^"]+)" />\s*<!-- (.*?) -->', open(excl_path).read()):
            d[m.group(2)] = (m.group(1), m.group(3).replace("&lt;","<").replace("&gt;",">").replace("&amp;","&"))
    return d
def write_excl(d):
    byp = collections.defaultdict(list)
    for f, (kind, why) in sorted(d.items()):
        byp[f.split("/")[0]].append((f, kind, why))
    out = ["<Project>", "  <!-- Files of this project's parts that do not compile yet, grouped by part, with the reason", "       (the first error the compiler gives for the file). -->", "  <ItemGroup>"]
    for p in sorted(byp):
        out.append(f"    <!-- {p} -->")
        for f, kind, why in byp[p]:
            why = why.replace("--", "- -").replace("&", "&amp;").replace("<", "&lt;").replace(">", "&gt;")
            out.append(f'    <{kind} Remove="../{f}" /> <!-- {why} -->')
    out += ["  </ItemGroup>", "</Project>", ""]
    open(excl_path, "w").write("\n".join(out))
def build():
    r = subprocess.run(["dotnet", "build", proj, "--no-restore", "-v", "q", "-clp:NoSummary;ErrorsOnly", "-nologo"], capture_output=True, text=True)
    return r.returncode, r.stdout + r.stderr
excl = read_excl() if ("--keep" in sys.argv or "--try" in sys.argv) else {}
if "--try" in sys.argv:
    pre = sys.argv[sys.argv.index("--try")+1:]
    excl = {f: v for f, v in excl.items() if not any(f.startswith(p) for p in pre)}
xamls = None
subprocess.run(["dotnet", "restore", proj, "-v", "q"], capture_output=True)
for it in range(40):
    write_excl(excl)
    rc, out = build()
    if rc == 0:
        print(f"round {it}: builds; {len(excl)} excluded"); break
    new = {}
    unknown = []
    for line in out.splitlines():
        m = ERR.match(line)
        if m:
            path, code, msg = m.group(1), m.group(4), m.group(5)
        else:
            m2 = ERR2.match(line)
            if not m2: continue
            path, code, msg = m2.group(1), m2.group(2), m2.group(3)
        ap = os.path.normpath(os.path.join(projdir, path)) if not os.path.isabs(path) else path
        rel = os.path.relpath(ap, root)
        kind = "Compile"
        if "/obj/" in ap and (ap.endswith(".g.cs") or ap.endswith(".g.i.cs")):
            base = os.path.basename(ap).rsplit(".g", 1)[0]
            sub = ap.split("/obj/")[1]
            # obj/Debug/net10.0-windows/<Link dir>/<name>.g.cs
            parts = sub.split("/")[2:]
            cand = "/".join(parts[:-1] + [base + ".xaml"])
            cand2 = os.path.relpath(os.path.join(projdir, "/".join(parts[:-1] + [base + ".xaml"])), root)
            if os.path.exists(os.path.join(root, cand)):
                rel, kind = cand, "Page"
            elif os.path.exists(os.path.join(root, cand2)):
                rel, kind = cand2, "Page"
            else:
                unknown.append(line); continue
        elif rel.endswith(".xaml"):
            kind = "Page"
        if rel.startswith("..") or not os.path.exists(os.path.join(root, rel)) or rel.startswith(("library/", "stubs/", "tests/")):
            unknown.append(line); continue
        if re.match(r"^\d\d\d_", rel) and rel not in excl and rel not in new:
            new[rel] = (kind, f"{code} {msg}"[:200])
    if not new:
        print("no file to exclude; errors:"); print("\n".join(unknown[:40])); sys.exit(1)
    excl.update(new)
    print(f"round {it}: +{len(new)} excluded -> {len(excl)}", flush=True)
