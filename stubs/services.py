#!/usr/bin/env python3
"""Stand-in for the outside web services that Tool calls, which these machines can't reach:
the m.5c.com.cn SMS gateway (HTTPS), the reverse geocoder named by the RGService setting, the
ditu.google.cn geocoder, the apilocate.amap.com location service, Google geolocation on
www.googleapis.com (HTTPS), and the older www.google.com /loc/json and /glm/mmap services.

It listens on 127.0.0.1 and serves as the HTTP proxy that Mono's HttpWebRequest uses when
http_proxy names it (CONNECT to www.googleapis.com:443 or m.5c.com.cn:443 is answered with TLS
under a certificate made for those names), and it answers requests made to it directly. It
forwards nothing: every answer is computed from the request and the data file of known places,
towers and access points.
Usage: services.py PORT DATA_FILE OUTBOX_FILE CERT_FILE KEY_FILE
"""
import json
import math
import ssl
import struct
import sys
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

PORT, DATA_FILE, OUTBOX, CERT, KEY = sys.argv[1:6]
with open(DATA_FILE, encoding="utf-8") as f:
    DATA = json.load(f)
LOCK = threading.Lock()
SMS_IDS = [0]
TLS_HOSTS = ("www.googleapis.com", "m.5c.com.cn")


def distance_m(lng1, lat1, lng2, lat2):
    a = math.sin(math.radians(lat1 - lat2) / 2) ** 2 + math.cos(math.radians(lat1)) * \
        math.cos(math.radians(lat2)) * math.sin(math.radians(lng1 - lng2) / 2) ** 2
    return 2 * 6378137 * math.asin(math.sqrt(a))


def nearest_place(lng, lat):
    return min(DATA["places"], key=lambda p: distance_m(lng, lat, p["lng"], p["lat"]))


def gcj_offset(lng, lat):
    """The GCJ-02 offset from WGS-84, by the rule Coordinate.FixValue follows."""
    if lng < 72.004 or lng > 137.8347 or lat < 0.8293 or lat > 55.8271:
        return 0.0, 0.0
    x, y, pi = lng - 105.0, lat - 35.0, math.pi
    wave = (20.0 * math.sin(6.0 * x * pi) + 20.0 * math.sin(2.0 * x * pi)) * 2.0 / 3.0
    t_lat = -100.0 + 2.0 * x + 3.0 * y + 0.2 * y * y + 0.1 * x * y + 0.2 * math.sqrt(abs(x)) + wave
    t_lat += (20.0 * math.sin(y * pi) + 40.0 * math.sin(y / 3.0 * pi)) * 2.0 / 3.0
    t_lat += (160.0 * math.sin(y / 12.0 * pi) + 320.0 * math.sin(y * pi / 30.0)) * 2.0 / 3.0
    t_lng = 300.0 + x + 2.0 * y + 0.1 * x * x + 0.1 * x * y + 0.1 * math.sqrt(abs(x)) + wave
    t_lng += (20.0 * math.sin(x * pi) + 40.0 * math.sin(x / 3.0 * pi)) * 2.0 / 3.0
    t_lng += (150.0 * math.sin(x / 12.0 * pi) + 300.0 * math.sin(x / 30.0 * pi)) * 2.0 / 3.0
    a, ee = 6378245.0, 0.00669342162296594323
    magic = 1 - ee * math.sin(math.radians(lat)) ** 2
    d_lat = t_lat * 180.0 / ((a * (1 - ee)) / (magic * math.sqrt(magic)) * pi)
    d_lng = t_lng * 180.0 / (a / math.sqrt(magic) * math.cos(math.radians(lat)) * pi)
    return d_lng, d_lat


def find_tower(lac, cid, mcc=None, mnc=None):
    for t in DATA["towers"]:
        if t["lac"] == int(lac) and t["cid"] == int(cid) and \
                (mcc is None or t["mcc"] == int(mcc)) and (mnc is None or t["mnc"] == int(mnc)):
            return t
    return None


def find_wifi(mac):
    mac = mac.strip().lower().replace("-", ":")
    return next((w for w in DATA["wifi"] if w["mac"] == mac), None)


def locate(items):
    """Mean position of the known items and an accuracy that covers them, or None."""
    items = [i for i in items if i]
    if not items:
        return None
    lng = sum(i["lng"] for i in items) / len(items)
    lat = sum(i["lat"] for i in items) / len(items)
    accuracy = max(distance_m(lng, lat, i["lng"], i["lat"]) + i["radius"] for i in items)
    return lng, lat, round(accuracy)


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def reply(self, body, status=200, ctype="text/plain; charset=utf-8"):
        if isinstance(body, str):
            body = body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def route(self, method):
        url = urlsplit(self.path)
        host = (url.hostname or self.headers.get("Host", "").split(":")[0]).lower()
        query = {k: v[0] for k, v in parse_qs(url.query, keep_blank_values=True).items()}
        length = int(self.headers.get("Content-Length") or 0)
        body = self.rfile.read(length) if length else b""
        handlers = {
            ("POST", "m.5c.com.cn", "/api/send/"): self.sms,
            ("GET", "ditu.google.cn", "/maps/geo"): self.google_geo,
            ("GET", "apilocate.amap.com", "/position"): self.amap,
            ("POST", "www.googleapis.com", "/geolocation/v1/geolocate"): self.geolocate,
            ("POST", "www.google.com", "/loc/json"): self.loc_json,
            ("POST", "www.google.com", "/glm/mmap"): self.glm_mmap,
        }
        if method == "GET" and url.path == "/tracker.dll" and host in ("127.0.0.1", "localhost"):
            return self.reverse_geocode(query)
        handler = handlers.get((method, host, url.path))
        if handler is None:
            return self.reply("no stand-in for %s %s%s" % (method, host, url.path), 404)
        return handler(query, body)

    def do_GET(self):
        self.route("GET")

    def do_POST(self):
        self.route("POST")

    def do_CONNECT(self):
        if self.path.split(":")[0].lower() not in TLS_HOSTS:
            return self.reply("no stand-in for " + self.path, 502)
        self.send_response(200, "Connection Established")
        self.end_headers()
        context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
        context.load_cert_chain(CERT, KEY)
        self.connection = context.wrap_socket(self.connection, server_side=True)
        self.rfile = self.connection.makefile("rb")
        self.wfile = self.connection.makefile("wb", buffering=0)
        self.close_connection = False

    # SMS gateway: a url-encoded GBK form; one outbox line per number,
    # "number<TAB>content<TAB>id<TAB>scheme", the scheme telling whether it came over TLS.
    def sms(self, query, body):
        form = {k: v[0] for k, v in parse_qs(body.decode("gbk"), keep_blank_values=True, encoding="gbk").items()}
        scheme = "https" if isinstance(self.connection, ssl.SSLSocket) else "http"
        numbers = [m for m in form.get("mobile", "").split(",") if m.strip()]
        content = form.get("content", "")
        if not numbers:
            return self.reply("error:Missing recipient")
        if not content:
            return self.reply("error:Missing content")
        with LOCK:
            SMS_IDS[0] += 1
            with open(OUTBOX, "a", encoding="utf-8") as out:
                for number in numbers:
                    out.write("%s\t%s\t%d\t%s\n" % (number.strip(), content, SMS_IDS[0], scheme))
            return self.reply("success:%d" % SMS_IDS[0])

    # RGService geocoder (/tracker.dll): the nearest place within 3 km, then "(" and more.
    def reverse_geocode(self, query):
        lng, lat = float(query["lon"]), float(query["lat"])
        place = nearest_place(lng, lat)
        if distance_m(lng, lat, place["lng"], place["lat"]) > 3000:
            return self.reply("")
        return self.reply("%s(%.6f,%.6f)" % (place["name"], place["lng"], place["lat"]))

    # ditu.google.cn /maps/geo?q=lat,lon: the nearest place, in that service's JSON shape.
    def google_geo(self, query, body):
        lat, lng = (float(v) for v in query["q"].split(","))
        place = nearest_place(lng, lat)
        return self.reply('{\n  "name": "%s",\n  "Status": { "code": 200 },\n  "Placemark": [ {\n'
                          '    "address": "%s",\n    "AddressDetails": { "Accuracy": 8 }\n  } ]\n}'
                          % (query["q"], place["name"]), ctype="application/json; charset=UTF-8")

    # apilocate.amap.com /position: bts and nearbts "mcc,mnc,lac,cid,signal" joined by "|",
    # macs "mac,signal,ssid" joined by "|"; the answer is in GCJ-02.
    def amap(self, query, body):
        cells = [c.split(",") for c in (query.get("bts", "") + "|" + query.get("nearbts", "")).split("|")]
        items = [find_tower(c[2], c[3], c[0], c[1]) for c in cells if len(c) >= 4]
        items += [find_wifi(m.split(",")[0]) for m in query.get("macs", "").split("|") if m]
        found = locate(items)
        if found is None:
            return self.reply('{"status":"0","info":"NO_LOCATION","infocode":"10001"}', ctype="application/json")
        lng, lat, accuracy = found
        d_lng, d_lat = gcj_offset(lng, lat)
        return self.reply('{"status":"1","info":"OK","infocode":"10000","result":{"type":"4",'
                          '"location":"%.6f,%.6f","radius":"%d"}}' % (lng + d_lng, lat + d_lat, accuracy),
                          ctype="application/json")

    # Google geolocation (reached through CONNECT): pretty-printed, as that service answers.
    def geolocate(self, query, body):
        request = json.loads(body.decode("utf-8"))
        items = [find_tower(t["locationAreaCode"], t["cellId"], t["mobileCountryCode"], t["mobileNetworkCode"])
                 for t in request.get("cellTowers", [])]
        items += [find_wifi(w["macAddress"]) for w in request.get("wifiAccessPoints", [])]
        found = locate(items)
        if found is None:
            error = {"error": {"errors": [{"domain": "geolocation", "reason": "notFound", "message": "Not Found"}],
                               "code": 404, "message": "Not Found"}}
            return self.reply(json.dumps(error, indent=2), 404, "application/json; charset=UTF-8")
        lng, lat, accuracy = found
        return self.reply('{\n  "location": {\n    "lat": %.7f,\n    "lng": %.7f\n  },\n  "accuracy": %d\n}\n'
                          % (lat, lng, accuracy), ctype="application/json; charset=UTF-8")

    # www.google.com /loc/json: the first cell tower of the request.
    def loc_json(self, query, body):
        towers = json.loads(body.decode("utf-8")).get("cell_towers", [])
        found = locate([find_tower(t["location_area_code"], t["cell_id"]) for t in towers[:1]])
        if found is None:
            return self.reply("{}", ctype="application/json")
        lng, lat, accuracy = found
        return self.reply('{"location":{"latitude":%.6f,"longitude":%.6f,"accuracy":%d},"access_token":"stand-in"}'
                          % (lat, lng, accuracy), ctype="application/json")

    # www.google.com /glm/mmap: cell id and LAC are the big-endian ints at offsets 52 and 56 of
    # the frame GIS.GetGeocode writes; the answer is 7 header bytes (0, 0, error code), then
    # latitude and longitude in millionths of a degree, accuracy and two zero fields.
    def glm_mmap(self, query, body):
        cid, lac = struct.unpack(">ii", body[52:60])
        tower = find_tower(lac, cid)
        if tower is None:
            return self.reply(struct.pack(">hbi", 0, 0, 1), ctype="application/binary")
        return self.reply(struct.pack(">hbiiiiii", 0, 0, 0, round(tower["lat"] * 1e6), round(tower["lng"] * 1e6),
                                      tower["radius"], 0, 0), ctype="application/binary")

    def log_message(self, fmt, *args):
        sys.stderr.write("services.py: %s\n" % (fmt % args))


if __name__ == "__main__":
    server = ThreadingHTTPServer(("127.0.0.1", int(PORT)), Handler)
    server.daemon_threads = True
    server.serve_forever()
