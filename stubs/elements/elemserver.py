#!/usr/bin/env python3
"""Stand-in for the comet and asteroid element download hosts (the Minor Planet Center's
Soft00Cmt.txt and Lowell Observatory's astorb.dat, outside hosts that can't be reached here):
serves the files of a local folder over HTTP on 127.0.0.1, each under any path that ends in its
name (so the hosts' own paths, /iau/Ephemerides/Comets/Soft00Cmt.txt or /pub/elgb/astorb.dat,
work too).
Point the program at it with the settings in CymeRa.cfg:
URLToComets=http://127.0.0.1:8766/Soft00Cmt.txt and URLToAsteroids=http://127.0.0.1:8766/astorb.dat

Usage: elemserver.py [FOLDER] [--port 8766]   (FOLDER: the shipped element files by default)
"""
import argparse, os
from http.server import SimpleHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote, urlsplit

HERE = os.path.dirname(os.path.abspath(__file__))


class Handler(SimpleHTTPRequestHandler):
    def translate_path(self, path):
        return os.path.join(self.directory, os.path.basename(unquote(urlsplit(path).path)))


def main():
    ap = argparse.ArgumentParser()
    ap.add_argument("folder", nargs="?", default=os.path.join(HERE, "../../001_CymeRa/data/CalreBex/Database"))
    ap.add_argument("--port", type=int, default=8766)
    a = ap.parse_args()
    server = ThreadingHTTPServer(("127.0.0.1", a.port), lambda *r: Handler(*r, directory=a.folder))
    print("serving", os.path.abspath(a.folder), "on port", a.port, flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
