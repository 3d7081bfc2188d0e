#!/usr/bin/env python3
"""Stand-in for the TCP focuser / tertiary mirror controller (a device that can't be had here),
the server TalviNia.CymeRaTCPFocuser talks to.

A TCP server on HOST:PORT (the settings FocuserTCP_IP / FocuserTCP_Port). Every command line
(CR and LF tolerated) gets one status reply "bits;focuser_inches;tertiary;message":
  GetFocuserTertiaryData   status only
  MoveFocuserTo <inches>   the focuser moves there at --rate inches/s (bit 0 while moving)
  SyncFocuserTo <inches>   the position becomes <inches>
  DoAutoFocus              bit 5 (autofocus running) for --autofocus seconds
Usage: focusersim.py [--port 1961] [--host 127.0.0.1] [--rate 0.02] [--autofocus 3]
"""
import argparse, socketserver, threading, time

state = {"pos": 0.0, "goal": 0.0, "t": time.time(), "af_until": 0.0}
lock = threading.Lock()


def status(rate):
    with lock:
        now = time.time()
        step = rate * (now - state["t"])
        d = state["goal"] - state["pos"]
        state["pos"] = state["goal"] if abs(d) <= step else state["pos"] + (step if d > 0 else -step)
        state["t"] = now
        bits = (1 if state["pos"] != state["goal"] else 0) | (32 if now < state["af_until"] else 0)
        msg = "Focuser_Moving" if bits & 1 else "Focuser_Idle"
        return "%d;%.6f;0;%s" % (bits, state["pos"], msg)


class Focuser(socketserver.StreamRequestHandler):
    def handle(self):
        a = self.server.args
        for raw in self.rfile:
            words = raw.decode("ascii", "replace").replace("\r", " ").split()
            if not words:
                continue
            status(a.rate)
            with lock:
                if words[0] == "MoveFocuserTo" and len(words) > 1:
                    state["goal"] = float(words[1])
                elif words[0] == "SyncFocuserTo" and len(words) > 1:
                    state["pos"] = state["goal"] = float(words[1])
                elif words[0] == "DoAutoFocus":
                    state["af_until"] = time.time() + a.autofocus
            self.wfile.write(status(a.rate).encode("ascii"))
            self.wfile.flush()


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


def main():
    ap = argparse.ArgumentParser()
    ap.add_argument("--port", type=int, default=1961)
    ap.add_argument("--host", default="127.0.0.1")
    ap.add_argument("--rate", type=float, default=0.02)
    ap.add_argument("--autofocus", type=float, default=3.0)
    args = ap.parse_args()
    s = Server((args.host, args.port), Focuser)
    s.args = args
    print("focusersim ready port=%d" % s.args.port, flush=True)
    s.serve_forever()


if __name__ == "__main__":
    main()
