#!/usr/bin/env python3
"""Stand-in for the element-set download hosts (CelesTrak and Space-Track, outside hosts that
can't be reached here), serving the TLE files of a local folder over HTTP on 127.0.0.1.

  GET  /NORAD/elements/gp.php?GROUP=G[&CATNR=N]   the sets of file G.txt (or G.tle), name lines
       /NORAD/elements/gp.php?CATNR=N             kept; CATNR picks one NORAD number from them
                                                  (without GROUP: from every file)
  POST /ajaxauth/login   identity=U&password=P   sets the session cookie when U/P match
  GET  /basicspacedata/query/class/C/KEY/VALUE/.../format/3le|tle
       needs the cookie; the sets of every file, filtered by NORAD_CAT_ID, MEAN_MOTION and
       ECCENTRICITY (a value may start with %3E '>' or %3C '<'; a,b lists and a--b ranges too);
       keys a TLE doesn't hold (EPOCH, OBJECT_TYPE, ORDINAL...) select nothing out; 3le names
       the sets "0 NAME".
Point the program at it with the settings in SatTLEs/SatTLEs.cfg: VisibleURL=
http://127.0.0.1:PORT/NORAD/elements/gp.php?GROUP=visual&FORMAT=tle, SpaceTrackURL=
http://127.0.0.1:PORT (and a LowEarthOrbitURL on /basicspacedata/).

Usage: tleserver.py FOLDER [--port 8765] [--user NAME] [--password PW]
"""
import argparse, glob, os, secrets, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, unquote, urlsplit


def read_sets(paths):
    """(name, line1, line2) for each element set: a line 1 followed by its line 2."""
    sets = []
    for path in paths:
        lines = [l.rstrip() for l in open(path, encoding="latin-1")]
        for i in range(len(lines) - 1):
            if lines[i].startswith("1 ") and lines[i + 1].startswith("2 "):
                name = lines[i - 1] if i > 0 and not lines[i - 1].startswith(("1 ", "2 ")) else ""
                sets.append((name[2:] if name.startswith("0 ") else name, lines[i], lines[i + 1]))
    return sets


def field(s, key):
    l1, l2 = s[1], s[2]
    if key == "NORAD_CAT_ID":
        return float(l1[2:7])
    if key == "MEAN_MOTION":
        return float(l2[52:63])
    return float("0." + l2[26:33])


def matches(value, want):
    """want as in the query language: '>x', '<x', 'a,b,c', 'a--b' or a plain value."""
    want = unquote(want)
    if want.startswith(">"):
        return value > float(want[1:])
    if want.startswith("<"):
        return value < float(want[1:])
    if "--" in want:
        lo, hi = want.split("--")
        return float(lo) <= value <= float(hi)
    return any(value == float(w) for w in want.split(","))


def text(sets, prefix):
    """The sets with their name lines (prefix + name), or without them for prefix None."""
    out = []
    for name, l1, l2 in sets:
        if prefix is not None:
            out.append(prefix + (name or l1[2:7]))
        out += [l1, l2]
    return "\r\n".join(out) + "\r\n"


class Handler(BaseHTTPRequestHandler):
    def reply(self, code, body, cookie=None):
        data = body.encode("latin-1")
        self.send_response(code)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(data)))
        if cookie:
            self.send_header("Set-Cookie", "chocolatechip=" + cookie + "; Path=/")
        self.end_headers()
        self.wfile.write(data)

    def do_POST(self):
        form = parse_qs(self.rfile.read(int(self.headers.get("Content-Length", 0))).decode())
        if urlsplit(self.path).path != "/ajaxauth/login":
            return self.reply(404, "not found")
        if form.get("identity", [""])[0] == args.user and form.get("password", [""])[0] == args.password:
            return self.reply(200, '""', sessions.setdefault("s", secrets.token_hex(8)))
        self.reply(200, '{"Login":"Failed"}')

    def do_GET(self):
        url = urlsplit(self.path)
        files = sorted(glob.glob(os.path.join(args.folder, "*")))
        if url.path.endswith("/gp.php"):
            q = {k.upper(): v[0] for k, v in parse_qs(url.query).items()}
            if "GROUP" in q:
                files = [f for f in files if os.path.splitext(os.path.basename(f))[0] == q["GROUP"]]
            sets = read_sets(files)
            if "CATNR" in q:
                sets = [s for s in sets if matches(field(s, "NORAD_CAT_ID"), q["CATNR"])]
            return self.reply(200, text(sets, "") if sets else "No GP data found\r\n")
        if url.path.startswith("/basicspacedata/query/"):
            if "chocolatechip=" + sessions.get("s", "-") not in self.headers.get("Cookie", ""):
                return self.reply(401, "You must be logged in")
            parts = url.path.split("/")[3:]
            pairs = dict(zip(parts[0::2], parts[1::2]))
            sets = read_sets(files)
            for key, want in pairs.items():
                if key in ("NORAD_CAT_ID", "MEAN_MOTION", "ECCENTRICITY"):
                    sets = [s for s in sets if matches(field(s, key), want)]
            return self.reply(200, text(sets, "0 " if pairs.get("format", "3le") == "3le" else None))
        self.reply(404, "not found")

    def log_message(self, fmt, *a):
        sys.stderr.write("tleserver: " + fmt % a + "\n")


p = argparse.ArgumentParser()
p.add_argument("folder")
p.add_argument("--port", type=int, default=8765)
p.add_argument("--user", default="user")
p.add_argument("--password", default="password")
args = p.parse_args()
sessions = {}
ThreadingHTTPServer(("127.0.0.1", args.port), Handler).serve_forever()
