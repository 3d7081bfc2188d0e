#!/usr/bin/env python3
"""Stand-in for "RunAstrometry", the outside watcher script that the Astrometry window
(001_CymeRa/src/CymeRa/Astrometry.cs) hands its plate solves to; the solving is done by Debian's
astrometry.net (solve-field, wcsinfo, an index package such as astrometry-data-tycho2-10-19).

It watches the program's data folder (default /usr/share/CymeRa/CalreBex/):
  AstrometryCommand.dat   three lines from the program: the solve-field path, its arguments, the
                          image; or "break" to stop the solve that is running
  AstrometryOutput.dat    made at once when a command is taken; solve-field's log goes there
  AstrometryResult.dat    written when done: line 1
                          "1,RAdeg,Decdeg,FOVYarcmin,FOVXarcmin,angleDeg,arcsecPerPixel,0,0,matched,extracted"
                          (J2000 centre; angle = position angle of the image's +Y axis, north
                          through east), or "0,0,0,0,0,0,0,0,0,0,0" on failure; line 2 a message

Usage: runastrometry.py [DATAFOLDER]
"""
import os, shlex, shutil, subprocess, sys, tempfile, time, math

folder = sys.argv[1] if len(sys.argv) > 1 else "/usr/share/CymeRa/CalreBex/"
command, output, result = (os.path.join(folder, "Astrometry%s.dat" % n) for n in ("Command", "Output", "Result"))
FAILED = "0,0,0,0,0,0,0,0,0,0,0"


def rows(fits):
    """NAXIS2 of the first table extension: its number of rows."""
    try:
        with open(fits, "rb") as f:
            data = f.read()
    except OSError:
        return 0
    pos, hdu = 0, 0
    while pos < len(data):
        cards, end = {}, False
        while not end:
            for i in range(36):
                c = data[pos + 80 * i:pos + 80 * i + 80].decode("ascii", "replace")
                end = end or c.startswith("END ")
                if c[8:10] == "= ":
                    cards[c[:8].strip()] = c[10:].split("/")[0].strip()
            pos += 2880
        if hdu == 1:
            return int(cards.get("NAXIS2", 0))
        size = int(cards.get("NAXIS1", 0)) * int(cards.get("NAXIS2", 0)) if int(cards.get("NAXIS", 0)) else 0
        pos += (size * abs(int(cards.get("BITPIX", 8))) // 8 + int(cards.get("PCOUNT", 0)) + 2879) // 2880 * 2880
        hdu += 1
    return 0


def write_result(line, message):
    with open(result + ".tmp", "w") as f:
        f.write(line + "\n" + message + "\n")
    os.replace(result + ".tmp", result)
    if os.path.exists(output):
        os.remove(output)


def solve(solver, args, image):
    work = tempfile.mkdtemp(prefix="runastrometry")
    try:
        base = os.path.join(work, "img")
        with open(output, "w") as log:
            p = subprocess.Popen([solver] + shlex.split(args) + ["--no-plots", "--dir", work, "--out", "img",
                                  "--new-fits", "none", "--crpix-center", image], stdout=log, stderr=subprocess.STDOUT)
            while p.poll() is None:
                time.sleep(0.2)
                if read_command()[:1] == ["break"]:
                    os.remove(command)
                    p.kill()
                    return write_result(FAILED, "Cancelled")
        if not os.path.exists(base + ".wcs"):
            return write_result(FAILED, "astrometry.net could not solve " + image)
        w = dict(l.split(None, 1) for l in subprocess.run(["wcsinfo", base + ".wcs"], capture_output=True,
                                                            text=True).stdout.splitlines() if " " in l)
        f = float
        unit = {"degrees": 60.0, "arcminutes": 1.0, "arcseconds": 1 / 60.0}[w["fieldunits"].strip()]
        angle = math.degrees(math.atan2(f(w["cd12"]), f(w["cd22"]))) % 360.0
        write_result("1,%.7f,%.7f,%.3f,%.3f,%.3f,%.4f,0,0,%d,%d" % (
            f(w["ra_center"]), f(w["dec_center"]), f(w["fieldh"]) * unit, f(w["fieldw"]) * unit, angle,
            f(w["pixscale"]), rows(base + ".corr"), rows(base + ".axy")), "Solved by astrometry.net")
    except (OSError, KeyError, ValueError) as e:
        write_result(FAILED, "astrometry.net failed: %s" % e)
    finally:
        shutil.rmtree(work, ignore_errors=True)


def read_command():
    try:
        with open(command) as f:
            return [l.strip() for l in f.read().splitlines()]
    except OSError:
        return []


def main():
    print("runastrometry watching " + folder, flush=True)
    while True:
        time.sleep(0.2)
        lines = read_command()
        if len(lines) >= 3 and lines[0] != "break":
            os.remove(command)
            solve(lines[0], lines[1], lines[2])
        elif lines[:1] == ["break"]:
            os.remove(command)


if __name__ == "__main__":
    main()
